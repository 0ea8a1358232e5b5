/*
 * Reads NAV calendar data in two shapes through the DAL that MFMiscellaneousDALFactory returns for
 * the NAVCALENDAR selector. GetData returns a DataTable and GetDetailData a DataSet, both for the
 * same filter argument. Both methods call CreateDALInstance, which builds a new factory from the
 * constructor's DataLib on each call, so the two reads never share a DAL object. Results come back
 * unchanged, and any exception is rethrown as is.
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
    public class NAVCalendarBL
    {
        DataLib dataLibrary = null;
        public NAVCalendarBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL iMFMiscNAVDAL = null;
            MFMiscellaneousDALFactory dalFactory = null;
            try
            {
                // A new factory per call; nothing is cached on the instance.
                dalFactory = new MFMiscellaneousDALFactory(this.dataLibrary);

                iMFMiscNAVDAL = dalFactory.GetMFMiscellaneousDAL
                    (MFMiscellaneous.NAVCALENDAR);
            }
            catch
            {
                throw;
            }
            finally
            {
                dalFactory = null;
            }
            return iMFMiscNAVDAL;
        }

        public DataTable GetData(object filterBy)
        {
            IMFMiscellaneousDAL iMFMiscNAVDAL = null;
            try
            {
                iMFMiscNAVDAL = this.CreateDALInstance();
                // Single-table read; filterBy is passed unchanged.
                return iMFMiscNAVDAL.GetData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFMiscNAVDAL = null;
            }
        }

        public DataSet GetDetailData(object filterBy)
        {
            IMFMiscellaneousDAL iMFMiscNAVDAL = null;
            try
            {
                iMFMiscNAVDAL = this.CreateDALInstance();
                // Uses the same DAL type as GetData, but a DataSet comes back, so a caller may
                // receive several tables.
                return iMFMiscNAVDAL.GetDetailData(filterBy);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFMiscNAVDAL = null;
            }
        }
    }
}
