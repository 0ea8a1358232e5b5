/*
 * Fetches bulk email detail data. GetDetailData asks the miscellaneous DAL factory for its
 * BulkEmail DAL and returns that DAL's GetDetailData result for the given filter, unchanged. A new
 * factory and DAL are made on every call, so the class holds only the DataLib.
 */
using System.Data;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;


namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
	public class BulkEmailBL
	{
		#region Declaration Part
		// Variable declaration
		private DataLib dataLibrary = null;
		#endregion
		#region Constructor
		public BulkEmailBL(DataLib dataLib)
		{
			dataLibrary = dataLib;
		}
		#endregion

		#region Public members
		public DataSet GetDetailData(object filterBy)
		{
			IMFMiscellaneousDAL osDAL = null;
			try
			{
				osDAL = CreateDALInstance();
				return osDAL.GetDetailData(filterBy);
			}
			catch
			{
				throw;
			}
			finally
			{
				osDAL = null;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Returns the plain IMFMiscellaneousDAL interface, not the extended one that the brokerage
		/// voucher logic uses.
		/// </summary>
		private IMFMiscellaneousDAL CreateDALInstance()
		{
			IMFMiscellaneousDAL osDAL = null;
			MFMiscellaneousDALFactory hoDALFactory = null;
			try
			{
				hoDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
				osDAL = hoDALFactory.GetMFMiscellaneousDAL(MFMiscellaneous.BulkEmail);
			}
			catch
			{
				throw;
			}
			finally
			{
				hoDALFactory = null;
			}
			return osDAL;
		}

		#endregion
	}
}
