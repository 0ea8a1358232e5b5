/*
 * Passes dataset saves and filtered reads through to a brokerage data-access object. A new
 * data-access object is built on every call by a factory bound to the DataLib given to the
 * constructor. Exceptions thrown along the way reach the caller unchanged.
 */
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
	public class AppplicationBrowserBL
	{
		
		DataLib dataLibrary = null;

		public AppplicationBrowserBL(DataLib dataLib)
		{
			dataLibrary = dataLib;
		}


		public bool SaveDeta(System.Data.DataSet masterTable)
		{
					
			IMFBrokerageDAL mfbrokerageDAL=null;
			try
			{
				mfbrokerageDAL=CreateDALInstance ();			
				return mfbrokerageDAL.SaveData(masterTable);

			}
			catch
			{
				throw;
			}
			finally
			{
				mfbrokerageDAL = null;
			}			
		}


		
		public System.Data.DataTable GetData(object filterBy)
		{
			IMFBrokerageDAL mfbrokerageDAL=null;
			try
			{
				mfbrokerageDAL=CreateDALInstance ();
				return mfbrokerageDAL.GetData (filterBy);
			}
			catch
			{
				throw;
			}
			finally
			{
				mfbrokerageDAL = null;
			}		
		}

		private IMFBrokerageDAL CreateDALInstance()
		{			
		
			MFMiscellaneousDALFactory mfbrokerageDALFactory=null;
			IMFBrokerageDAL mfbrokerageDAL=null;
			try
			{
				mfbrokerageDALFactory=new MFMiscellaneousDALFactory (dataLibrary);				
				// The factory is asked for the object keyed by MFMiscellaneous.ClientNominee, and
				// the result is cast to IMFBrokerageDAL, so a returned object of another type
				// throws InvalidCastException here.
				mfbrokerageDAL=(IMFBrokerageDAL)mfbrokerageDALFactory.GetMFBrokerageDAL(Bralerio.Shared.VMGold.MF.MFMiscellaneous.ClientNominee);								
			}
			catch
			{
				throw;
			}
			finally
			{
				mfbrokerageDALFactory=null;
			}
			return mfbrokerageDAL;
		}



    }
}
