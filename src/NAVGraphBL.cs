namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    //Referenced Namespace
    using System.Data;
    using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
    using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
    using Bralerio.Shared.DataAccess;
    using Bralerio.Shared.VMGold.MF;
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Form/User Control:	- NAV Graph BL.

    // Purpose		:	    - Designed For the Fetching the Data From database through the DAL

    /////////////////////////////////////////////////////////////////////////////////////////////////////
    public class NAVGraphBL
    {

        //Declaration Section
        private DataLib dataLibrary = null;


        public NAVGraphBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }


        ///	<summary>
        /// In this functiom the makes the instance of NAV Graph DAL. 
        ///	</summary>
        ///	<param name="None">Nothing.</param> 
        ///	<return>the instance of NAV Graph DAL.</return>
        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL iMFMiscellaneousDAL = null;
            MFMiscellaneousDALFactory oMFMiscellaneousDALFactory = null;

            try
            {
                oMFMiscellaneousDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                iMFMiscellaneousDAL = oMFMiscellaneousDALFactory.GetMFMiscellaneousDAL(MFMiscellaneous.NAVGraph);
            }
            catch
            {
                throw;
            }
            finally
            {
                oMFMiscellaneousDALFactory = null;
            }
            return iMFMiscellaneousDAL;
        }
        ///	<summary>
        /// In this functiom the data is fetched through the DAL to the UI. 
        ///	</summary>
        ///	<param name="tempNAVGraphTable">the filter for the NAV Graph data.</param> 
        ///	<return>the fetched NAV Graph data.</return>
        public DataTable GetData(object tempNAVGraphTable)
        {
            IMFMiscellaneousDAL iMFMiscellaneousDAL = null;
            try
            {
                iMFMiscellaneousDAL = CreateDALInstance();
                // Exceptions rethrow with their stack intact, and nulling the local in finally has
                // no effect on the result.
                return iMFMiscellaneousDAL.GetData(tempNAVGraphTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFMiscellaneousDAL = null;
            }
        }

    }//End of Class

}//End of Namespace
