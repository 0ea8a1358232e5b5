/*
 * Offers a read-only path to fund comparison data. GetDetailData builds a
 * MFMiscellaneousDALFactory from the stored DataLib, asks it for the DAL selected by
 * FUNDCOMPARISION and returns that DAL's DataSet for the given filter. A new factory and DAL are
 * made on every call, and exceptions pass through unchanged.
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
    public class FundComparisionBL
    {
        DataLib dataLibrary = null;
        public FundComparisionBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public DataSet GetDetailData(object filterBy)
        {
            IMFMiscellaneousDAL iMFFundcomparisionDAL = null;
            try
            {
                iMFFundcomparisionDAL = this.CreateDALInstance();
                // This class has no save counterpart; filterBy goes to the DAL untouched, null
                // included.
                return iMFFundcomparisionDAL.GetDetailData(filterBy);
            }
            catch
            {
                throw;

            }
            finally
            {
                iMFFundcomparisionDAL = null;
            }
        }

        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL iMFFundcomparisionDAL = null;
            MFMiscellaneousDALFactory dalFactory = null;
            try
            {
                dalFactory = new MFMiscellaneousDALFactory(this.dataLibrary);
                // The selector alone decides which concrete DAL the shared factory hands back.
                iMFFundcomparisionDAL = dalFactory.GetMFMiscellaneousDAL(MFMiscellaneous.FUNDCOMPARISION);
            }
            catch
            {
                throw;
            }
            finally
            {
                dalFactory = null;
            }
            return iMFFundcomparisionDAL;
        }
    }
}
