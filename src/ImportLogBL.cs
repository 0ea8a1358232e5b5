/*
 * Fetches import log rows for an import type and database name through an IImportLog object from
 * MFMiscellaneousDALFactory.GetImportLog. Each GetImportLogData call builds a factory from the
 * stored DataLib, gets a new IImportLog and returns its DataTable. Exceptions pass through
 * unchanged.
 */
#region NameSpace
using System.Data;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
#endregion
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class ImportLogBL
    {
        DataLib dataLibrary = null;
        public ImportLogBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public DataTable GetImportLogData(string impoType, string dbName)
        {
            IImportLog idal = null;
            try
            {
                idal = this.GetDALObject();
                // Both strings are forwarded unchanged, null and empty values included.
                return idal.GetImportLogData(impoType, dbName);
            }
            catch
            {
                throw;
            }
            finally
            {
                idal = null;
            }
        }

        private IImportLog GetDALObject()
        {
            IImportLog AssetDal = null;
            MFMiscellaneousDALFactory dalFactory = null;

            try
            {
                dalFactory = new MFMiscellaneousDALFactory(this.dataLibrary);
                // GetImportLog takes no selector, unlike the enum-driven getters, and the object
                // is returned from inside the try block.
                AssetDal = dalFactory.GetImportLog();
                return AssetDal;
            }
            catch
            {
                throw;
            }
        }
    }
}
