using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using System.Data;
using Bralerio.Shared;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Description	 :  This file deals with all the task related to the ServiceRequest in VMGOLD.
    /// </summary>
    public class ServiceRequestBL
    {
        DataLib dataLibrary = null;

        /// <summary>
         /// Constructor
         /// </summary>
        public ServiceRequestBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #region Public Methods
        
       /// <summary>
      /// This function is used to save the Request
      /// </summary>
      /// <param name="requestData"> represents the data to be saved</param>
      /// <returns>returns true on sucess</returns>
        public bool SaveRequest( DataTable requestData )
        {
            IServiceRequestDAL iServiceRequestDAL = null;
            try
            {
                iServiceRequestDAL = GetDALObject();
                return iServiceRequestDAL.SaveRequest( requestData );
            }
            catch
            {
                throw; 
            }
            finally 
            {
                iServiceRequestDAL = null;
            }
        }
        #endregion

        #region Private Methods
       /// <summary>
       /// Function to get the Service Request DAL object
       /// </summary>
        private IServiceRequestDAL GetDALObject()
        {
            IServiceRequestDAL iServiceRequestDAL = null;
            MFMiscellaneousDALFactory mfMiscellaneousDALFactory = null;
            try
            {
                mfMiscellaneousDALFactory = new MFMiscellaneousDALFactory( dataLibrary );
                iServiceRequestDAL = mfMiscellaneousDALFactory.GetServiceRequestDAL();
                return iServiceRequestDAL;
            }
            catch
            {
                throw;
            }

        }

        #endregion
    }
}
