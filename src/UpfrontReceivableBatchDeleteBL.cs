/*
 * Lists and saves upfront receivable batch data for the batch delete case by delegating to an
 * IMFBrokerageDAL selected with MFMiscellaneous.UpfrontReceivableBatchDelete. Both public methods
 * get that object from CreateDALInstance, which builds a new factory over the stored DataLib on
 * every call. They then make one call and return its result unchanged. The class keeps no state
 * other than the DataLib, and exceptions keep their original stack trace.
 */
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;

using System.Data;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class UpfrontReceivableBatchDeleteBL
    {
         #region Private Member

        /// <summary>
        /// Connection context for the factory; assigned only in the constructor.
        /// </summary>
        private DataLib dataLibrary = null;

        #endregion

        #region Constructor

        /// <summary>
        /// UpfrontReceivableBatch Constructor that takes DataLibrary parameter
        /// </summary>
        /// <param name="dataLib">DataLibrary object</param>
        public UpfrontReceivableBatchDeleteBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion Constructor

        #region Public Methods

        // Functions to Save
        public bool SaveData(DataSet masterTable)
        {
            IMFBrokerageDAL objIMFBrokerage = null;

            try
            {
                objIMFBrokerage = CreateDALInstance();
                // Unlike the payable delete class, this one uses the brokerage data-access
                // interface and saves a DataSet rather than a DataTable.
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
        public DataTable GetData(object filterBy)
        {
            IMFBrokerageDAL objIMFBrokerage = null;
            try
            {
                objIMFBrokerage = CreateDALInstance();
                // No brokerage recalculation is done on this table, in contrast to the batch edit
                // and reconciliation fetches.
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
                // A new factory is built per call, and the UpfrontReceivableBatchDelete selector
                // picks the brokerage data access used by both methods.
                objDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                objIMFBrokerage= objDALFactory.GetMFBrokerageDAL(MFMiscellaneous.UpfrontReceivableBatchDelete);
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
