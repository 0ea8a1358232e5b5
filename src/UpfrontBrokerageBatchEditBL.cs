/*
 * Serves as the public entry point for upfront brokerage batch editing and hands every call to the
 * internal UpfrontBrokerageBatchEdit class. Each method creates a new UpfrontBrokerageBatchEdit
 * over the stored DataLib, forwards its argument and returns the result unchanged. The rate
 * filling and brokerage recalculation done there therefore apply to both fetch methods. Only the
 * DataLib is kept between calls, and exceptions are rethrown as they are.
 */
using Bralerio.Shared.DataAccess;

using System.Data;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class UpfrontBrokerageBatchEditBL
    {
        #region Private Member

        /// <summary>
        /// Passed to each UpfrontBrokerageBatchEdit created here; set once in the constructor.
        /// </summary>
        private DataLib dataLibrary = null;

        #endregion

        #region Constructor

        /// <summary>
        /// UpfrontBrokerage Constructor that takes DataLibrary parameter
        /// </summary>
        /// <param name="dataLib">DataLibrary object</param>
        public UpfrontBrokerageBatchEditBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion Constructor

        #region Public Methods

        // Functions to update
        public bool SaveData(DataSet masterTable)
        {
            UpfrontBrokerageBatchEdit objUpfrontBrokerageBatchEdit = null;

            try
            {
                // A fresh helper per call means no state carries over between saves and fetches.
                objUpfrontBrokerageBatchEdit = new UpfrontBrokerageBatchEdit(dataLibrary);
                return objUpfrontBrokerageBatchEdit.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                objUpfrontBrokerageBatchEdit = null;
            }
        }
        public DataTable GetData(object filterBy)
        {
            UpfrontBrokerageBatchEdit objUpfrontBrokerageBatchEdit = null;

            try
            {
                objUpfrontBrokerageBatchEdit = new UpfrontBrokerageBatchEdit(dataLibrary);
                // The table returned here has already been adjusted row by row inside
                // UpfrontBrokerageBatchEdit.GetData.
                return objUpfrontBrokerageBatchEdit.GetData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                objUpfrontBrokerageBatchEdit = null;
            }
        }

        // Function to get detail data
        public DataSet GetDetailData(object filterBy)
        {
            UpfrontBrokerageBatchEdit objUpfrontBrokerageBatchEdit = null;

            try
            {
                objUpfrontBrokerageBatchEdit = new UpfrontBrokerageBatchEdit(dataLibrary);
                // Only the UBBatchEditDetailData table of the returned set has been recalculated;
                // other tables arrive as the data layer produced them.
                return objUpfrontBrokerageBatchEdit.GetDetailData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                objUpfrontBrokerageBatchEdit = null;
            }
        }
        #endregion
    }
}
