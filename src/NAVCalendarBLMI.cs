/*
 * Offers the same two NAV calendar reads as NAVCalendarBL: a DataTable from GetData and a DataSet
 * from GetDetailData. The DAL comes from the static
 * MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL with MIMiscellaneous.NAVCALENDAR. Each read
 * fetches a new IMIMiscellaneousDALMI, forwards filterBy and returns the result. Exceptions pass
 * through unchanged.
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
    public class NAVCalendarBLMI
    {
        DataLib dataLibrary = null;
        public NAVCalendarBLMI(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        private IMIMiscellaneousDALMI CreateDALInstance()
        {
            IMIMiscellaneousDALMI iMFNavCalendarMIDAL = null;
            try
            {
                // The DataLib and the selector go into one static call, so no factory object is
                // created here.
                iMFNavCalendarMIDAL = MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(this.dataLibrary, MIMiscellaneous.NAVCALENDAR);
            }
            catch
            {
                throw;
            }
            return iMFNavCalendarMIDAL;
        }

        public DataTable GetData(object filterBy)
        {
            IMIMiscellaneousDALMI iMFNavCalendarMIDALs = null;
            try
            {
                iMFNavCalendarMIDALs = this.CreateDALInstance();
                // filterBy reaches the DAL without any check.
                return iMFNavCalendarMIDALs.GetData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFNavCalendarMIDALs = null;
            }
        }

        public DataSet GetDetailData(object filterBy)
        {
            IMIMiscellaneousDALMI iMFNavCalendarMIDAL = null;
            try
            {
                iMFNavCalendarMIDAL = this.CreateDALInstance();
                // This read uses its own DAL instance, separate from any used by GetData.
                return iMFNavCalendarMIDAL.GetDetailData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFNavCalendarMIDAL = null;
            }
        }
    }
}
