using System;
using System.Data;
using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// Moves a date forward to the next day on which a fund's transaction can execute.
    /// </summary>
    public class NextExecutionDate
    {
        DataLib dataLibrary = null;

        public NextExecutionDate(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// Moves the date forward while it is a holiday in the holiday table (one for all funds,
        /// FundID empty or 0, or one for this fund) or, when skipWeekend, a Saturday or Sunday.
        /// </summary>
        public DateTime CheckDate(DateTime date, int fundId, DataTable holidays, bool skipWeekend)
        {
            while ((skipWeekend && (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday))
                || IsHoliday(date, fundId, holidays))
            {
                date = date.AddDays(1);
            }
            return date;
        }

        private static bool IsHoliday(DateTime date, int fundId, DataTable holidays)
        {
            if (holidays == null)
            {
                return false;
            }
            foreach (DataRow row in holidays.Rows)
            {
                int holidayFund = Convert.ToInt32(row["FundID"] == DBNull.Value ? 0 : row["FundID"]);
                if (Convert.ToDateTime(row["HoliDate"]).Date == date.Date && (holidayFund == 0 || holidayFund == fundId))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
