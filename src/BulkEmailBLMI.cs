/*
 * Fetches bulk e-mail detail rows by passing the caller's ProcessParameters to an
 * IMIMiscellaneousDALMI, which MIMiscellaneousDALFactoryMI supplies for MIMiscellaneous.BulkEmail.
 * GetDetailData creates that DAL on first use and keeps it for later calls.
 */
using System.Data;
using System.Data.Common;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class BulkEmailBLMI
    {
        #region Declaration Section

        /// <summary>
        /// Stays null until the first GetDetailData call. After that it is reused for the life of
        /// this object.
        /// </summary>
        IMIMiscellaneousDALMI iMIMiscellaneousDAL = null;
        DataLib dataLibrary = null;

        #endregion

        #region Constructor

        public BulkEmailBLMI(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion
       
        #region Public Methods
        public DataTable GetDetailData(ProcessParameters parameters)
        {
            try
            {
                CreateDALInstance();
                return iMIMiscellaneousDAL.GetDetailData(parameters);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Create a Concrete DAL Objec 
        /// </summary>
        private void CreateDALInstance()
        {
            try
            {
                // The factory is called again only while the field is still null, so repeated
                // GetDetailData calls share one DAL object.
                if (iMIMiscellaneousDAL == null)
                {
                    iMIMiscellaneousDAL = MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(dataLibrary, MIMiscellaneous.BulkEmail);
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
