namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
	//Referenced Namespace
    using System.Data;

    using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
    using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
    using Bralerio.Shared.DataAccess;
    using Bralerio.Shared.VMGold.MF;
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// Form/User Control:	- NAVEntryBL

	// Purpose		:	    - For NAV Entry .

	/////////////////////////////////////////////////////////////////////////////////////////////////////

	public class NAVEntryBL
	{

		//Declaration Section
        private DataLib dataLibrary = null;

		public NAVEntryBL(DataLib dataLib)
		{
			dataLibrary = dataLib;
		}

		///	<summary>
		/// In this functiom the Instance is made for NAV Entry. 
		///	</summary>
		///	<param name="None">Nothing.</param> 
		///	<return>The Instance of NAVEntry DAL.</return>
        private IMFMiscellaneousDAL CreateDALInstance()
		{
			IMFMiscellaneousDAL iMFMiscellaneousDAL = null;
			MFMiscellaneousDALFactory oMFMiscellaneousDALFactory = null;

			try 
			{
				oMFMiscellaneousDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                // NAVEntryMaintenance selects the data layer implementation that handles NAV
                // entry.
                iMFMiscellaneousDAL = oMFMiscellaneousDALFactory.GetMFMiscellaneousDAL(Bralerio.Shared.VMGold.MF.MFMiscellaneous.NAVEntryMaintenance);
			}
			catch 
			{
				throw ;
			}
			finally 
			{
				oMFMiscellaneousDALFactory = null;
			}
			return iMFMiscellaneousDAL;
		}

        ///	<summary>
        /// In this functiom the NAV entry data is saved through the DAL. 
        ///	</summary>
        ///	<param name="navEntryTable">The NAV entry data.</param> 
        ///	<return>The result of the save.</return>
        public bool SaveData(DataTable navEntryTable)
        {
            IMFMiscellaneousDAL iMFMiscellaneousDAL = null;
            try
            {
                iMFMiscellaneousDAL = CreateDALInstance();
                return iMFMiscellaneousDAL.SaveData(navEntryTable);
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
