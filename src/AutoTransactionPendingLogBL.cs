/*
 * Wraps an extended miscellaneous data-access object, selected by the AutoTransactionPendingLog
 * key, for list reads, detail reads and table saves. Each public method builds its own data-access
 * object through CreateDALInstance, from the DataLib stored by the constructor, and nothing is
 * cached between calls. Exceptions are rethrown unchanged.
 */
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
	public class AutoTransactionPendingLogBL
	{
		
		DataLib dataLibrary = null;

		

		public AutoTransactionPendingLogBL (DataLib dataLib)
		{
			 dataLibrary = dataLib;
		}

		
		private IMFMiscellaneousDAL CreateDALInstance()
		{
			MFMiscellaneousDALFactory mfMiscellaneousDALFactory=null;
			IMFMiscellaneousDAL mfThematicDAL=null;
			
			try
			{

				mfMiscellaneousDALFactory=new MFMiscellaneousDALFactory (dataLibrary);				
				// If the factory returns an object that is not an IMFMiscellaneousDAL, the cast
				// throws InvalidCastException, which the catch below passes on.
				mfThematicDAL=(IMFMiscellaneousDAL)mfMiscellaneousDALFactory.GetMFMiscellaneousDALExtended (Bralerio.Shared.VMGold.MF.MFMiscellaneous.AutoTransactionPendingLog);
				
			}
			catch
			{
				throw;
			}
			finally
			{
				mfMiscellaneousDALFactory=null;
			}
			return mfThematicDAL;
		}

		public System.Data.DataTable GetData(object filterBy)
		{
			IMFMiscellaneousDAL mfMiscellaneousDAL=null;
			
			try
			{
				mfMiscellaneousDAL=CreateDALInstance();
				return mfMiscellaneousDAL.GetData(filterBy);				
			}
			catch
			{
				throw;
			}
			finally
			{
				mfMiscellaneousDAL=null;
			}

		}
		
		
		/// <summary>
		/// Returns a DataSet rather than the single DataTable that GetData gives, and passes the
		/// same filter object through untouched.
		/// </summary>
		public System.Data.DataSet GetDetailData(object filterBy)
		{
			IMFMiscellaneousDAL mfMiscellaneousDAL=null;
			
			try
			{
				mfMiscellaneousDAL=CreateDALInstance();
				return mfMiscellaneousDAL.GetDetailData(filterBy);				
			}
			catch
			{
				throw;
			}
			finally
			{
				mfMiscellaneousDAL=null;
			}

		}
		
		


		public bool SaveData(System.Data.DataTable AutoTransactionPendingLog)
		{
			IMFMiscellaneousDAL mfMiscellaneousDAL=null;
			
			try
			{
				mfMiscellaneousDAL=CreateDALInstance();
				return mfMiscellaneousDAL.SaveData(AutoTransactionPendingLog);				
			}
			catch
			{
				throw;
			}
			finally
			{
				mfMiscellaneousDAL=null;
			}


		}


	}
}
