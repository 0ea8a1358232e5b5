/*
 * Registers the master-data selectors, mostly under both MF and MI keys with the same queries:
 * holidays by year, NAV entry and history, the NAV calendar, letterheads and forms. NAVsInPeriod
 * is the single NAV query behind the history, graph and calendar selectors.
 */
namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// Holidays, NAVs, letterheads and forms.
    /// </summary>
    internal static partial class Queries
    {
        /// <summary>
        /// FilterBy carries the year and is cast to int, so it must hold a whole number.
        /// </summary>
        private const string HolidaysOfYear =
            @"SELECT holiid, holidate AS ""HoliDate"", holiname AS ""HoliName"", fundid AS ""FundID""
              FROM holiday WHERE EXTRACT(YEAR FROM holidate) = @FilterBy::int ORDER BY holidate";

        /// <summary>
        /// Both ends of the range count. The left join keeps NAV rows whose fund row is absent,
        /// giving them a null FundName.
        /// </summary>
        private const string NAVsInPeriod =
            @"SELECT n.fundid AS ""FundID"", f.fundname AS ""FundName"", n.navdate AS ""NAVDate"", n.nav AS ""NAV""
              FROM nav n LEFT JOIN fund f ON f.fundid = n.fundid
              WHERE n.fundid = @FundID::int AND n.navdate >= @FromDate::timestamp AND n.navdate <= @ToDate::timestamp
              ORDER BY n.navdate";

        /// <summary>
        /// Includes holidays with no fund as well as those of FundID.
        /// </summary>
        private const string HolidaysInPeriod =
            @"SELECT holiid, holidate AS ""HoliDate"", holiname AS ""HoliName"", fundid AS ""FundID""
              FROM holiday WHERE holidate >= @FromDate::timestamp AND holidate <= @ToDate::timestamp
              AND (fundid IS NULL OR fundid = @FundID::int) ORDER BY holidate";

        private static void AddMasters()
        {
            SelectorSql holiday = new SelectorSql { GetData = HolidaysOfYear, Saves = Saves(S("HolidayData", "holiday")) };
            Add("MF.HOLIDAY", holiday);
            Add("MI.HOLIDAY", holiday);
            // Has no query, only the NAV save.
            Add("MF.NAVEntryMaintenance", new SelectorSql { Saves = Saves(S("NAVData", "nav")) });
            Add("MF.NAVHistory", new SelectorSql { Details = Tables(T("NAVHistory", NAVsInPeriod)) });
            Add("MI.NAVHistory", new SelectorSql { Details = Tables(T("NAVHistory", NAVsInPeriod)) });
            Add("MF.NAVGraph", new SelectorSql { GetData = NAVsInPeriod });
            // Its GetData returns the NAVs alone, while Details pairs them with the holidays of
            // the same period and fund.
            SelectorSql calendar = new SelectorSql
            {
                GetData = NAVsInPeriod,
                Details = Tables(T("NAVCalendarData", NAVsInPeriod), T("HolidayData", HolidaysInPeriod))
            };
            Add("MF.NAVCALENDAR", calendar);
            Add("MI.NAVCALENDAR", calendar);
            // A null FilterBy lists every letterhead; otherwise names are matched
            // case-insensitively as substrings.
            Add("MF.LETTERHEAD", new SelectorSql
            {
                GetData = @"SELECT lettheadid AS ""LettHeadID"", lettheadname AS ""LettHeadName"", address AS ""Address"",
                            phone AS ""Phone"", email AS ""EMail"" FROM letterhead
                            WHERE @FilterBy::text IS NULL OR lettheadname ILIKE '%' || @FilterBy::text || '%'
                            ORDER BY lettheadid",
                Saves = Saves(S("LetterHeadData", "letterhead"))
            });
            // Read-only: there is no save for forms.
            Add("MF.FORMS", new SelectorSql
            {
                GetData = @"SELECT formid AS ""FormID"", formname AS ""FormName"", amcid AS ""AMCID"", formpath AS ""FormPath""
                            FROM forms WHERE @FilterBy::text IS NULL OR formname ILIKE '%' || @FilterBy::text || '%'
                            ORDER BY formname"
            });
        }
    }
}
