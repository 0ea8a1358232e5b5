/*
 * Reads and saves transaction browser data through an IMFMiscellaneousDALExtended chosen by
 * MFMiscellaneous.TransactionsBrowser. Each public method calls CreateDALInstance, which creates a
 * new MFMiscellaneousDALFactory over the stored DataLib. It then forwards its argument in a single
 * call and returns the result untouched. The class keeps only the DataLib, so its methods can be
 * called in any order, and failures from the factory or the data layer propagate with their
 * original stack trace.
 */
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using System.Data;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class TransactionsBrowserBL
    {
        #region Private Member

        /// <summary>
        /// Set by the constructor and used only to build factories.
        /// </summary>
        private DataLib dataLibrary = null;

        #endregion

        #region Constructor

        /// <summary>
        /// TransactionsBrowserBL Constructor that takes DataLibrary parameter
        /// </summary>
        /// <param name="dataLib">DataLibrary object</param>
        public TransactionsBrowserBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion Constructor

        #region Public Methods

        // Data Reterival Function
        public DataSet GetDetailData(object filterBy)
        {
            IMFMiscellaneousDALExtended objIMFMiscellaneous = null;

            try
            {
                // The filter object is not inspected here; whatever the data layer accepts is what
                // callers must pass.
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
        public bool SaveData(DataSet detailData)
        {
            IMFMiscellaneousDALExtended objIMFMiscellaneous = null;

            try
            {
                objIMFMiscellaneous = CreateDALInstance();
                // Unlike the transfer class, saving takes a whole DataSet, so more than one table
                // can reach the data layer in one call.
                return objIMFMiscellaneous.SaveData(detailData);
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
        /// To return IMFMiscellaneousDALExtended
        /// </summary>
        /// <returns></returns>
        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            IMFMiscellaneousDALExtended objIMFMiscellaneous = null;
            MFMiscellaneousDALFactory objDALFactory = null;

            try
            {
                // The extended interface is requested because it provides the SaveData(DataSet)
                // and GetDetailData calls used above.
                objDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                objIMFMiscellaneous = objDALFactory.GetMFMiscellaneousDALExtended(MFMiscellaneous.TransactionsBrowser);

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
