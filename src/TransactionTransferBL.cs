/*
 * Gives read and save access to transaction transfer data by delegating to an IMFMiscellaneousDAL
 * obtained for the MFMiscellaneous.TransactionTransfer case. Both public methods first call
 * CreateDALInstance, which builds a fresh MFMiscellaneousDALFactory over the stored DataLib. They
 * then make one data-layer call and return its result. Nothing but the DataLib survives between
 * calls, and exceptions are rethrown unchanged.
 */
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;

using System.Data;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class TransactionTransferBL
    {
         #region Private Member

        /// <summary>
        /// Connection context passed to each factory; assigned once in the constructor.
        /// </summary>
        private DataLib dataLibrary = null;

        #endregion

        #region Constructor

        /// <summary>
        /// TransactionTransferBL Constructor that takes DataLibrary parameter
        /// </summary>
        /// <param name="dataLib">DataLibrary object</param>
        public TransactionTransferBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion Constructor

        #region Public Methods

        // Data Reterival Function
        public DataSet GetDetailData(object filterBy)
        {
            IMFMiscellaneousDAL objIMFMiscellaneous = null;

            try
            {
                // filterBy is an untyped object handed through unchanged, so its expected shape is
                // set by the data layer, not here.
                objIMFMiscellaneous = CreateDALInstance();
                return objIMFMiscellaneous.GetDetailData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFMiscellaneous = null;
            }
        }

        // Function to SaveData
        public bool SaveData(DataTable masterTable)
        {
            IMFMiscellaneousDAL objIMFMiscellaneous = null;

            try
            {
                // Saving takes a single DataTable, unlike the DataSet used by the browser and
                // batch classes. The bool comes straight from the data layer.
                objIMFMiscellaneous = CreateDALInstance();
                return objIMFMiscellaneous.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                objIMFMiscellaneous = null;
            }
        }
        #endregion public Methods

        #region Private Method

        /// <summary>
        /// To return IMFMiscellaneousDAL
        /// </summary>
        /// <returns></returns>
        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL objIMFMiscellaneous = null;
            MFMiscellaneousDALFactory objDALFactory = null;

            try
            {
                // The MFMiscellaneous.TransactionTransfer selector ties this class to the transfer
                // data access; changing it routes both public methods to another implementation.
                objDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                objIMFMiscellaneous = objDALFactory.GetMFMiscellaneousDAL(MFMiscellaneous.TransactionTransfer);

                return objIMFMiscellaneous;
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
