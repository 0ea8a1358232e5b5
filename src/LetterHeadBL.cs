/*
 * Reads and saves letter head data as DataTables through the DAL that MFMiscellaneousDALFactory
 * returns for the LETTERHEAD selector. Both public methods go through CreateDALInstance, which
 * builds a new factory from the constructor's DataLib each time. They then forward their argument
 * and return the DAL's result. No state besides the DataLib is held, and each catch block rethrows
 * the original exception.
 */
#region NAMESPACE
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using System.Data;
#endregion
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class LetterHeadBL
    {
        DataLib dataLibrary = null;
        public LetterHeadBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public DataTable GetData(object filterBy)
        {
            IMFMiscellaneousDAL iMFAssetOnlyDAL = null;
            try
            {
                iMFAssetOnlyDAL = this.CreateDALInstance();
                // filterBy is not inspected; a null or unexpected value reaches the DAL as given.
                return iMFAssetOnlyDAL.GetData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFAssetOnlyDAL = null;
            }
        }

        public bool SaveData(DataTable masterTable)
        {
            IMFMiscellaneousDAL iMFAssetOnlyDAL = null;
            try
            {
                iMFAssetOnlyDAL = this.CreateDALInstance();
                // A read and a later save run on two different DAL instances, since none is
                // cached.
                return iMFAssetOnlyDAL.SaveData(masterTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFAssetOnlyDAL = null;
            }
        }

        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL iMFAssetOnlyDAL = null;
            MFMiscellaneousDALFactory dalFactory = null;
            try
            {
                dalFactory = new MFMiscellaneousDALFactory(this.dataLibrary);
                // Only the LETTERHEAD selector sets this class apart from the others that share
                // this factory.
                iMFAssetOnlyDAL = dalFactory.GetMFMiscellaneousDAL
                    (MFMiscellaneous.LETTERHEAD);
            }
            catch
            {
                throw;
            }
            finally
            {
                dalFactory = null;
            }
            return iMFAssetOnlyDAL;
        }
    }
}
