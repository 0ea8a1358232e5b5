/*
 * Reads and saves upfront receivable batch edits by forwarding calls to an IMFBrokerageDAL
 * selected with MFMiscellaneous.UpfrontReceivableBatchEdit. GetData yields one table,
 * GetDetailData a data set, and SaveData sends a data set back. Each method first calls
 * CreateDALInstance, which creates a new factory over the stored DataLib. Results pass through
 * unmodified, only the DataLib is kept between calls, and exceptions are rethrown as they are.
 */
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;

using System.Data;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class UpfrontReceivableBatchUpdateBL
    {
          #region Private Member

        /// <summary>
        /// Set once by the constructor and used for each factory built below.
        /// </summary>
        private DataLib dataLibrary = null;

        #endregion

        #region Constructor

        /// <summary>
        /// UpfrontReceivableBatch Constructor that takes DataLibrary parameter
        /// </summary>
        /// <param name="dataLib">DataLibrary object</param>
        public UpfrontReceivableBatchUpdateBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion Constructor

        #region Public Methods

        // Function to Save data
        public bool SaveData(DataSet masterTable)
        {
            IMFBrokerageDAL objIMFBrokerage = null;

            try
            {
                objIMFBrokerage = CreateDALInstance();
                // The DataSet is passed on as given; this class computes nothing before saving.
                return objIMFBrokerage.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFBrokerage = null;
            }
        }
        public DataSet GetDetailData(object filterBy)
        {
            IMFBrokerageDAL objIMFBrokerage = null;

            try
            {
                objIMFBrokerage = CreateDALInstance();
                // The detail set is returned as the data layer built it, with no rate filling or
                // brokerage recalculation.
                return objIMFBrokerage.GetDetailData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFBrokerage = null;
            }
        }
        public DataTable GetData(object filterBy)
        {
            IMFBrokerageDAL objIMFBrokerage = null;
            try
            {
                objIMFBrokerage = CreateDALInstance();
                // Single-table fetch through the same kind of data-access object, again without
                // any row adjustment.
                return objIMFBrokerage.GetData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFBrokerage = null;
            }
        }
        #endregion

        #region DAL Creation

        /// <summary>
        /// To return IMFBrokerageDAL
        /// </summary>
        /// <returns></returns>
        private IMFBrokerageDAL CreateDALInstance()
        {
            IMFBrokerageDAL objIMFBrokerage = null;
            MFMiscellaneousDALFactory objDALFactory = null;

            try
            {
                // Each call builds a fresh factory, and the UpfrontReceivableBatchEdit selector
                // determines the data access for all three public methods.
                objDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                objIMFBrokerage = objDALFactory.GetMFBrokerageDAL(MFMiscellaneous.UpfrontReceivableBatchEdit);
                return objIMFBrokerage;
            }
            catch
            {
                throw;
            }
            finally
            {
                objDALFactory = null;
            }
        }

        #endregion

    }
}
