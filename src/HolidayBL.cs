/*
 * Reads and saves holiday rows as DataTables through the DAL that MFMiscellaneousDALFactory
 * returns for the HOLIDAY selector. GetData and SaveData each call CreateDALInstance, which builds
 * a new factory from the DataLib given to the constructor, so no DAL outlives a single call. The
 * argument is forwarded unchanged and the DAL's result is returned as is. Catch blocks only
 * rethrow, so callers see the original exceptions.
 */
#region NAMESPACES
using System.Data;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
#endregion

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Added 05/07/2008
    /// Business Logic class for Holiday.
    /// </summary>
    public class HolidayBL
    {
        /// <summary>
        /// Kept for the lifetime of the object and used to build a factory on every call.
        /// </summary>
        DataLib dataLibrary = null;
        /// <summary>
        /// Constructor of DataLib
        /// <param name="dataLib">DataLib</param>
        /// </summary>
        public HolidayBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        /// <summary>
        /// PRIVATE
        /// </summary>
        /// <returns></returns>
        private IMFMiscellaneousDAL CreateDALInstance()
        {
            IMFMiscellaneousDAL iMFHolidayDAL = null;
            MFMiscellaneousDALFactory dalFactory = null;
            try
            {
                // A new factory per call; nothing is shared between GetData and SaveData.
                dalFactory = new MFMiscellaneousDALFactory(this.dataLibrary);
                iMFHolidayDAL = dalFactory.GetMFMiscellaneousDAL
                    (MFMiscellaneous.HOLIDAY);
            }
            catch
            {
                throw;
            }
            finally
            {
                dalFactory = null;
            }
            return iMFHolidayDAL;
        }


        /// <summary>
        /// Get Table
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public DataTable GetData(object year)
        {
            IMFMiscellaneousDAL iMFHolidayDAL = null;
            try
            {
                iMFHolidayDAL = this.CreateDALInstance();
                // year is passed as an object with no check, so the DAL alone decides how it
                // filters the holidays and what a null does.
                return iMFHolidayDAL.GetData(year);
            }
            catch
            {
                throw;

            }
            finally
            {
                iMFHolidayDAL = null;
            }


        }
        /// <summary>
        /// Saves table
        /// </summary>
        /// <param name="holidayTable"></param>
        /// <returns></returns>
        public bool SaveData(DataTable holidayTable)
        {
            IMFMiscellaneousDAL iMFHolidayDAL = null;
            try
            {
                iMFHolidayDAL = this.CreateDALInstance();
                // holidayTable goes to the DAL whole; the bool returned is the DAL's result with
                // nothing added here.
                return iMFHolidayDAL.SaveData(holidayTable);
            }
            catch
            {
                throw;
            }
            finally
            {
                iMFHolidayDAL = null;
            }
        }
    }
}
