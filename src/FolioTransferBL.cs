/*
 * Passes folio transfer reads and saves to a data-access object that MFMiscellaneousDALFactory
 * returns for the FOLIOTRANSFER selector. Each public call builds a new factory from the stored
 * DataLib and takes a fresh DAL from it. It then forwards its argument and returns the DAL's
 * result unchanged. Nothing is cached between calls, so GetData and SaveData can be called in any
 * order. Exceptions from the factory or the DAL reach the caller as thrown, because each catch
 * block only rethrows.
 */
#region NameSpace
using System.Data;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
#endregion


namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class FolioTransferBL
    {
        /// <summary>
        /// Set once by the constructor and handed to every factory built in CreateDALInstance; a
        /// null here is passed on as is, since nothing checks it.
        /// </summary>
        DataLib dataLibrary = null;
        public FolioTransferBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public DataTable GetData(object filterBy)
        {
            IMFMiscellaneousDAL iMFAssetOnlyDAL = null;
            try
            {
                iMFAssetOnlyDAL = this.CreateDALInstance();
                // filterBy is forwarded without any check, so the DAL's GetData decides which
                // types are accepted and what a null does.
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
                // The returned bool is the DAL's own result; this method adds no validation of its
                // own.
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
                iMFAssetOnlyDAL = dalFactory.GetMFMiscellaneousDAL
                    (MFMiscellaneous.FOLIOTRANSFER);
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
