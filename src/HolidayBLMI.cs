/*
 * Performs the same holiday read and save as HolidayBL but uses the static
 * MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL. That method receives the DataLib together
 * with the MIMiscellaneous.HOLIDAY selector and returns an IMIMiscellaneousDALMI. No factory
 * object is created. Each GetData or SaveData call fetches a DAL from the static method, forwards
 * its argument and returns the result, and failures are rethrown unchanged.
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
    public class HolidayBLMI
    {
        /// <summary>
        /// Passed straight into the static factory call, rather than into a factory constructor as
        /// in HolidayBL.
        /// </summary>
        DataLib dataLibrary = null;
        /// <summary>
        /// Constructor of DataLib
        /// <param name="dataLib">DataLib</param>
        /// </summary>
        public HolidayBLMI(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }
        /// <summary>
        /// PRIVATE
        /// </summary>
        /// <returns></returns>
        private IMIMiscellaneousDALMI CreateDALInstance()
        {
            IMIMiscellaneousDALMI iMFHolidayDAL = null;
            try
            {
                // The static call takes the place of a factory instance, so the finally block
                // below has nothing to clear.
                iMFHolidayDAL = MIMiscellaneousDALFactoryMI.GetMIMiscellaneousDAL(this.dataLibrary, MIMiscellaneous.HOLIDAY);
            }
            catch
            {
                throw;
            }
            finally
            {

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
            IMIMiscellaneousDALMI iMFHolidayDAL = null;
            try
            {
                iMFHolidayDAL = this.CreateDALInstance();
                // year goes through as an object; how it filters is left to the DAL.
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
            IMIMiscellaneousDALMI iMFHolidayDAL = null;
            try
            {
                iMFHolidayDAL = this.CreateDALInstance();
                // The save result is whatever bool the DAL returns.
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
