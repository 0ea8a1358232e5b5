/*
 * Passes NAV history detail requests straight to an MF miscellaneous DAL chosen by the NAVHistory
 * selector and returns its DataSet unchanged.
 */
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    //Referenced Namespace
    using System.Data;

    using Bralerio.Shared.DataAccess;
    using Bralerio.Shared.VMGold.MF;

    using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
    using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;

    public class NAVHistoryBL
    {
        //Declaration Section
        private DataLib dataLibrary = null;

        public NAVHistoryBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// A new DAL is obtained on each call and its reference is dropped afterwards. The bare
        /// catch rethrows without changing the exception.
        /// </summary>
        public DataSet GetDetailData(object filterBy)
        {
            IMFMiscellaneousDAL iMFMiscellaneousDAL = null;

            try
            {
                iMFMiscellaneousDAL = CreateDALInstance();
                return iMFMiscellaneousDAL.GetDetailData(filterBy);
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

        /// <summary>
        /// Builds a fresh MFMiscellaneousDALFactory from the stored DataLib on each call and asks
        /// it for the NAVHistory DAL, so nothing is cached between calls.
        /// </summary>
        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL iMFMiscellaneousDAL = null;
            MFMiscellaneousDALFactory oMFMiscellaneousDALFactory = null;

            try
            {
                oMFMiscellaneousDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                iMFMiscellaneousDAL = oMFMiscellaneousDALFactory.GetMFMiscellaneousDAL(MFMiscellaneous.NAVHistory);
            }
            catch
            {
                throw;
            }
            finally
            {
                oMFMiscellaneousDALFactory = null;
            }
            return iMFMiscellaneousDAL;
        }
    }
}//End of Namespace
