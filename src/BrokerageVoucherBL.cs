/*
 * Public entry point for brokerage voucher data. Each method creates a new BLCommon on the given
 * DataLib and returns its result unchanged, so no state is kept between calls. GetData gives
 * per-channel voucher rows with amount totals, and GetDetailData gives the upfront and trail
 * payable tables behind them.
 */
using System.Data;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;


namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
	public class BrokerageVoucherBL
	{
		#region Declaration Part
		// Variable declaration
		private DataLib dataLibrary = null;
		#endregion
		#region Constructor
		public BrokerageVoucherBL(DataLib dataLib)
		{
			dataLibrary = dataLib;
		}
		#endregion

		#region Public members
		/// <summary>
		/// filterBy is passed through untouched; BLCommon casts it to DBParameters.
		/// </summary>
		public DataTable GetData(object filterBy)
		{
			DataTable osDataTable = null;
			BLCommon osBLCommon = null;

			try
			{
				osBLCommon = new BLCommon(dataLibrary);
				osDataTable = osBLCommon.GetData(filterBy);
			}
			catch
			{
				throw;
			}
			finally
			{
				osBLCommon = null;
			}

			return osDataTable;
		}


		public DataSet GetDetailData(object filterBy)
		{
			DataSet osDataSet = null;
			BLCommon osBLCommon = null;

			try
			{
				osBLCommon = new BLCommon(dataLibrary);
				osDataSet = osBLCommon.GetDetailData(filterBy);
			}
			catch
			{
				throw;
			}
			finally
			{
				osBLCommon = null;
			}
			return osDataSet;
		}
		#endregion
	}
}
