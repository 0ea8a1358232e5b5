/*
 * Registers the MF.CommonLib lookups, each keyed by a process name and returning one or more named
 * tables from PostgreSQL with typed parameters such as @FundID::int. They cover brokerage rates,
 * holidays, NAVs around a date, the STT rate in force, a folio's inward lots with its outward
 * units, and the due dates already posted for an SIP or STP. The lot and instalment queries read
 * transactions through LiveTransactions and HoldingJoins, which the dividend queries also use, so
 * reversed transactions never count.
 */
using System.Collections.Generic;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// CommonLibBL's own lookups.
    /// </summary>
    internal static partial class Queries
    {
        /// <summary>
        /// The NAV lookups search in opposite directions. GetNextDayNAV takes the first NAV on or
        /// after NAVDate, so a NAV on NAVDate itself wins. GetNAV first steps Days back and then
        /// takes the last NAV on or before that point; for example, NAVDate on the 10th with Days 3
        /// searches on or before the 7th. GetSTT likewise takes the rate with the latest effective
        /// date that is not after TranDate.
        /// </summary>
        private static void AddCommonLib()
        {
            // GetInwardLots returns two tables for one folio and fund up to TranDate. The first
            // holds the inward lots, oldest first, with tranid breaking ties on the same date. The
            // second, OutwardUnits, is a single row whose COALESCE gives 0 when nothing went out.
            // The typed NULL columns only give the lot rows their expected shape. SaleChanId falls
            // back to the folio's channel when the transaction has none. GetPostedInstalments
            // matches on either SIPID or STPID and skips rows without a due date.
            Add("MF.CommonLib", new SelectorSql
            {
                Process = new Dictionary<string, NamedSql[]>
                {
                    ["GetBrokerageOffered"] = Tables(T("BrokerageOffered", OfferedRate("@FundID::int", "@TranTypeID::int",
                        "@BrokFrom::int", "@BrokFromID::int", "@Amount::numeric", "@TranDate::timestamp"))),
                    ["GetHoliday"] = Tables(T("HolidayData",
                        @"SELECT holidate AS ""HoliDate"", fundid AS ""FundID"", holiname AS ""HoliName"" FROM holiday ORDER BY holidate")),
                    ["GetNextDayNAV"] = Tables(T("NAVData",
                        @"SELECT nav AS ""NAV"", navdate AS ""NAVDate"" FROM nav WHERE fundid = @FundID::int AND navdate >= @NAVDate::timestamp
                          ORDER BY navdate LIMIT 1")),
                    ["GetNAV"] = Tables(T("NAVData",
                        @"SELECT nav AS ""NAV"", navdate AS ""NAVDate"" FROM nav WHERE fundid = @FundID::int
                          AND navdate <= @NAVDate::timestamp - make_interval(days => @Days::int) ORDER BY navdate DESC LIMIT 1")),
                    ["GetSTT"] = Tables(T("STTData",
                        @"SELECT sttrate AS ""STTRate"" FROM stt WHERE stttype = @STTType::int AND effedate <= @TranDate::timestamp
                          ORDER BY effedate DESC LIMIT 1")),
                    ["GetInwardLots"] = Tables(
                        T("InwardLots",
                          @"SELECT t.tranid AS ""SrNo"", t.foliid AS ""FoliID"", t.fundid AS ""FundID"", fu.amcid AS ""AMCID"",
                                   t.trantypeid AS ""TranTypeID"", t.trandate AS ""TranDate"", t.units AS ""Units"", t.amount AS ""Amount"",
                                   t.diviopti AS ""DiviOpti"", t.sweefundid AS ""SweeFundID"", COALESCE(t.salechanid, f.salechanid) AS ""SaleChanId"",
                                   t.brokfrom AS ""BrokFrom"", t.brokfromid AS ""BrokFromId"", NULL::int AS ""DistID"", NULL::int AS ""BranID"",
                                   NULL::numeric AS ""NettNAV"", NULL::text AS ""PaymMode"", NULL::numeric AS ""LockInUnit"",
                                   NULL::int AS ""LockInPeri"", NULL::timestamp AS ""WithAvaiDate"", NULL::text AS ""ApplNumb"",
                                   NULL::text AS ""DiviRemiBy"", NULL::text AS ""PaymBankName"", NULL::text AS ""PaymBankBran"",
                                   NULL::text AS ""MICRNumb"", NULL::text AS ""PaymBankAccoNumb"", NULL::text AS ""CheqNumb"",
                                   NULL::timestamp AS ""CheqDate"", NULL::int AS ""EntrMode"", NULL::numeric AS ""STT"", NULL::text AS ""Remarks"""
                          + HoldingJoins + @"JOIN fund fu ON fu.fundid = t.fundid
                            WHERE tt.isinward AND t.foliid = @FoliID::int AND t.fundid = @FundID::int AND t.trandate <= @TranDate::timestamp
                            ORDER BY t.trandate, t.tranid"),
                        T("OutwardUnits",
                          @"SELECT COALESCE(SUM(t.units), 0) AS ""Units""" + HoldingJoins +
                          @"WHERE NOT tt.isinward AND t.foliid = @FoliID::int AND t.fundid = @FundID::int AND t.trandate <= @TranDate::timestamp")),
                    ["GetPostedInstalments"] = Tables(T("PostedInstalments",
                        @"SELECT duedate AS ""DueDate"" FROM " + LiveTransactions + @" t
                          WHERE (sipid = @SIPID::int OR stpid = @STPID::int) AND duedate IS NOT NULL"))
                }
            });
        }
    }
}
