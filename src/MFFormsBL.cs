/*
 * Gives read-only access to forms data. GetData creates a MFMiscellaneousDALFactory from the
 * stored DataLib, takes the DAL selected by FORMS and returns its DataTable for the given filter.
 * A fresh factory and DAL are made per call, and any exception is rethrown as is.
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
    public class MFFormsBL
    {
        DataLib dataLibrary = null;
        public MFFormsBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public DataTable GetData(object filterBy)
        {
            IMFMiscellaneousDAL iMFAssetOnlyDAL = null;
            try
            {
                iMFAssetOnlyDAL = this.CreateDALInstance();
                // There is no SaveData here; filterBy is handed over without checks.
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

        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL iMFAssetOnlyDAL = null;
            MFMiscellaneousDALFactory dalFactory = null;
            try
            {
                dalFactory = new MFMiscellaneousDALFactory(this.dataLibrary);
                // The FORMS selector determines which DAL implementation comes back.
                iMFAssetOnlyDAL = dalFactory.GetMFMiscellaneousDAL
                    (MFMiscellaneous.FORMS);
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
