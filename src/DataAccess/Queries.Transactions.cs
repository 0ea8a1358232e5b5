/*
 * Registers the SQL of the mutual-fund transaction screens in Queries.All under their selector
 * names: SIP and STP posting and reconciliation, transaction, reversal and duplicate screens, the
 * logs, folio KYC, transfer and goals, fund batch update, fund comparison and bulk email. Details
 * queries fill DataTables under their names, and Saves write those tables back to database tables.
 * An optional filter reads "@X IS NULL OR column = @X". SqlHelper.Bind binds any parameter the
 * caller omits as NULL, so an omitted filter lets every row through.
 */
namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// SIP and STP posting, the transaction screens, folio screens and logs.
    /// </summary>
    internal static partial class Queries
    {
        private const string FolioFilter = "(@FoliID::int IS NULL OR foliid = @FoliID::int)";

        /// <summary>
        /// Each SIP's instalments due in the period (the instalment day, or the month's last day
        /// when shorter), within the plan's own dates.
        /// </summary>
        private const string SIPInstalmentsDue =
            @"SELECT s.sipid, s.foliid, s.fundid, s.amount, d.duedate
              FROM sipmaster s
              CROSS JOIN LATERAL generate_series(date_trunc('month', @FromDate::timestamp), @ToDate::timestamp, interval '1 month') m(month)
              CROSS JOIN LATERAL (SELECT m.month + make_interval(days => LEAST(s.instday,
                  EXTRACT(DAY FROM m.month + interval '1 month' - interval '1 day')::int) - 1) AS duedate) d
              WHERE d.duedate BETWEEN @FromDate::timestamp AND @ToDate::timestamp
              AND d.duedate >= s.startdate AND (s.enddate IS NULL OR d.duedate <= s.enddate)
              AND (@FoliID::int IS NULL OR s.foliid = @FoliID::int) AND (@FundID::int IS NULL OR s.fundid = @FundID::int)";

        /// <summary>
        /// Runs from the static constructor of Queries after the dividend part. Add assigns by key,
        /// so a selector name registered twice keeps whichever registration ran last.
        /// </summary>
        private static void AddTransactions()
        {
            // Built here, after the static fields of the other parts are set.
            string transactions =
                @"SELECT t.* FROM mftransaction t JOIN fund fu ON fu.fundid = t.fundid
                  WHERE (@FoliID::int IS NULL OR t.foliid = @FoliID::int) AND " + TransactionFilter + " ORDER BY t.trandate, t.tranid";
            // Keeps the plans that overlap the period: those started by @EndDate and ended, if at
            // all, no earlier than @FromDate. The save inserts every non-deleted row whatever its
            // row state, so rows accepted before saving are still written.
            Add("MF.TRANSACTIONPOSTINGSIP", new SelectorSql
            {
                Details = Tables(T("SIPMasterData",
                    @"SELECT sipid AS ""SIPID"", foliid AS ""FoliID"", fundid AS ""FundID"", amount AS ""Amount"", instday AS ""InstDay"",
                             startdate AS ""StartDate"", enddate AS ""EndDate"" FROM sipmaster
                      WHERE startdate <= @EndDate::timestamp AND (enddate IS NULL OR enddate >= @FromDate::timestamp) ORDER BY sipid")),
                Saves = Saves(S("TransactionDetailData", "mftransaction", true))
            });
            // Uses the same overlap rule and insert-all save as SIP posting, for plans that carry
            // a source and a target fund.
            Add("MF.TRANSACTIONPOSTINGSTP", new SelectorSql
            {
                Details = Tables(T("stpMasterData",
                    @"SELECT stpid AS ""STPID"", foliid AS ""FoliID"", fromfundid AS ""FromFundID"", tofundid AS ""ToFundID"",
                             amount AS ""Amount"", instday AS ""InstDay"", startdate AS ""StartDate"", enddate AS ""EndDate"" FROM stpmaster
                      WHERE startdate <= @EndDate::timestamp AND (enddate IS NULL OR enddate >= @FromDate::timestamp) ORDER BY stpid")),
                Saves = Saves(S("TransactionDetailData", "mftransaction", true))
            });
            // Transactions are filtered through their plan, so the folio and fund conditions test
            // the SIP's own folio and fund rather than the transaction's.
            Add("MF.SIPBROWSER", new SelectorSql
            {
                Details = Tables(
                    T("SIPMasterData", "SELECT * FROM sipmaster WHERE " + FolioFilter + " AND (@FundID::int IS NULL OR fundid = @FundID::int) ORDER BY sipid"),
                    T("SIPTransactionData",
                      @"SELECT t.* FROM mftransaction t JOIN sipmaster s ON s.sipid = t.sipid
                        WHERE (@FoliID::int IS NULL OR s.foliid = @FoliID::int) AND (@FundID::int IS NULL OR s.fundid = @FundID::int)
                        ORDER BY t.sipid, t.duedate"))
            });
            // Lists each instalment due in the period against what was posted. The due date is the
            // month start plus the instalment day minus one, capped at the month's last day: with
            // instday 31, a 28-day February gives the 28th. The months start on the first of
            // @FromDate's month, so the BETWEEN drops an instalment that falls earlier in that
            // month than @FromDate. The LEFT JOIN keeps unposted instalments with a NULL TranID
            // and Posted false. A transaction matches on plan and due date, and two such
            // transactions give two rows.
            Add("MF.RECONCILESIP", new SelectorSql
            {
                Details = Tables(T("ReconcileSIPData",
                    @"SELECT d.sipid AS ""SIPID"", d.foliid AS ""FoliID"", d.fundid AS ""FundID"", d.duedate AS ""DueDate"",
                             d.amount AS ""DueAmount"", t.tranid AS ""TranID"", t.trandate AS ""TranDate"", t.amount AS ""PostedAmount"",
                             t.tranid IS NOT NULL AS ""Posted""
                      FROM (" + SIPInstalmentsDue + @") d LEFT JOIN " + LiveTransactions + @" t ON t.sipid = d.sipid AND t.duedate = d.duedate
                      ORDER BY d.sipid, d.duedate"))
            });
            // Saved by row state: Added rows are inserted, Modified rows updated and Deleted rows
            // deleted by the original values of the key.
            Add("MF.TransactionsBrowser", new SelectorSql
            {
                Details = Tables(T("TransactionData", transactions)),
                Saves = Saves(S("TransactionData", "mftransaction"))
            });
            Add("MF.TransactionTransfer", new SelectorSql
            {
                Details = Tables(T("TransactionTransferData", transactions)),
                Saves = Saves(S("TransactionTransferData", "mftransaction"))
            });
            // Only ReversalData has a save spec, so TransactionData is read-only here. Reversals
            // are filtered by the folio of the transaction they point at.
            Add("MF.REVERSALTRANSACTIONS", new SelectorSql
            {
                Details = Tables(
                    T("TransactionData", transactions),
                    T("ReversalData", @"SELECT r.* FROM reversal r JOIN mftransaction t ON t.tranid = r.tranid
                                        WHERE (@FoliID::int IS NULL OR t.foliid = @FoliID::int) ORDER BY r.reveid")),
                Saves = Saves(S("ReversalData", "reversal"))
            });
            // GetData returns each group of transactions that match in folio, fund, date, type and
            // amount and occur more than once: two identical purchases give one row with Count 2.
            // The detail query takes one group's five values back as parameters. None of them has
            // a NULL guard, so an unbound one returns no rows.
            Add("MF.DuplicateTransactions", new SelectorSql
            {
                GetData = @"SELECT foliid AS ""FoliID"", fundid AS ""FundID"", trandate AS ""TranDate"", trantypeid AS ""TranTypeID"",
                                   amount AS ""Amount"", COUNT(*) AS ""Count"" FROM mftransaction
                            WHERE " + FolioFilter + @" GROUP BY foliid, fundid, trandate, trantypeid, amount HAVING COUNT(*) > 1
                            ORDER BY foliid, fundid, trandate",
                Details = Tables(T("DuplicateTransactionData",
                    @"SELECT * FROM mftransaction WHERE foliid = @FoliID::int AND fundid = @FundID::int AND trandate = @TranDate::timestamp
                      AND trantypeid = @TranTypeID::int AND amount = @Amount::numeric ORDER BY tranid")),
                Saves = Saves(S("DuplicateTransactionData", "mftransaction"))
            });
            // With @Resolved NULL both resolved and unresolved entries are shown; true or false
            // shows only that kind.
            string pendingLog = "SELECT * FROM autotranpendinglog WHERE " + FolioFilter + " AND (@Resolved::boolean IS NULL OR resolved = @Resolved::boolean) ORDER BY logid";
            Add("MF.AutoTransactionPendingLog", Editable(pendingLog, "AutoTransactionPendingLogData", "autotranpendinglog"));
            // An empty @ImpoType is not NULL, so it is treated as a value and matches only rows
            // whose impotype is empty.
            string importLog = "SELECT * FROM pendingimportlog WHERE (@ImpoType::text IS NULL OR impotype = @ImpoType::text) AND (@Resolved::boolean IS NULL OR resolved = @Resolved::boolean) ORDER BY logid";
            Add("MF.PendingImportLog", Editable(importLog, "PendingImportLogData", "pendingimportlog"));
            Add("MF.FolioKYC", new SelectorSql
            {
                Details = Tables(T("FolioKYCData", "SELECT * FROM foliokyc WHERE " + FolioFilter + " ORDER BY kycid")),
                Saves = Saves(S("FolioKYCData", "foliokyc"))
            });
            // There is no detail query: folios come back through GetData, and the save writes
            // FolioTransferData to folio by row state.
            Add("MF.FOLIOTRANSFER", new SelectorSql
            {
                GetData = "SELECT * FROM folio WHERE " + FolioFilter + " AND (@SaleChanID::int IS NULL OR salechanid = @SaleChanID::int) ORDER BY foliid",
                Saves = Saves(S("FolioTransferData", "folio"))
            });
            string goals = "SELECT * FROM foliogoal WHERE " + FolioFilter + " ORDER BY foligoalid";
            // DeleteMaster removes every goal row of the folio. Its condition has no NULL guard,
            // so an unbound @FoliID deletes nothing.
            Add("MF.FolioGoalMapping", new SelectorSql
            {
                GetData = goals,
                Details = Tables(T("FolioGoalMappingData", goals)),
                Saves = Saves(S("FolioGoalMappingData", "foliogoal")),
                DeleteMaster = "DELETE FROM foliogoal WHERE foliid = @FoliID::int"
            });
            Add("MF.FUNDBATCHUPDATE", new SelectorSql
            {
                Details = Tables(T("FundBatchUpdateData", "SELECT * FROM fund WHERE (@AMCID::int IS NULL OR amcid = @AMCID::int) ORDER BY fundid")),
                Saves = Saves(S("FundBatchUpdateData", "fund"))
            });
            // NAVData pivots to one row per date, with MAX(CASE ...) picking each fund's NAV. A
            // fund with no NAV on that date, or an unbound fund parameter, leaves its column NULL.
            Add("MF.FUNDCOMPARISION", new SelectorSql
            {
                Details = Tables(
                    T("FundData",
                      @"SELECT fu.fundid AS ""FundID"", fu.fundname AS ""FundName"", a.amcname AS ""AMCName"", fu.fundcateid AS ""FundCateID"",
                               fu.fundclasid AS ""FundClasID"" FROM fund fu JOIN amc a ON a.amcid = fu.amcid
                        WHERE fu.fundid IN (@FundID1::int, @FundID2::int, @FundID3::int) ORDER BY fu.fundid"),
                    T("NAVData",
                      @"SELECT navdate AS ""NAVDate"", MAX(CASE WHEN fundid = @FundID1::int THEN nav END) AS ""NAV1"",
                               MAX(CASE WHEN fundid = @FundID2::int THEN nav END) AS ""NAV2"",
                               MAX(CASE WHEN fundid = @FundID3::int THEN nav END) AS ""NAV3""
                        FROM nav WHERE fundid IN (@FundID1::int, @FundID2::int, @FundID3::int)
                        AND navdate BETWEEN @FromDate::timestamp AND @ToDate::timestamp GROUP BY navdate ORDER BY navdate"))
            });
            // The LEFT JOINs keep folios that have no transactions while @FundID is unbound; once
            // it is set, only folios with a transaction in that fund remain. DISTINCT folds the
            // one row per transaction back to one row per folio.
            Add("MF.BulkEmail", new SelectorSql
            {
                Details = Tables(T("BulkEmailData",
                    @"SELECT DISTINCT f.foliid AS ""FoliID"", f.folinumb AS ""FoliNumb"", f.investorname AS ""Investor"", f.email AS ""EMail""
                      FROM folio f LEFT JOIN mftransaction t ON t.foliid = f.foliid LEFT JOIN fund fu ON fu.fundid = t.fundid
                      WHERE f.email IS NOT NULL AND f.email <> '' AND (@AMCID::int IS NULL OR f.amcid = @AMCID::int)
                      AND (@FundID::int IS NULL OR t.fundid = @FundID::int) AND (@SaleChanID::int IS NULL OR f.salechanid = @SaleChanID::int)
                      ORDER BY f.foliid"))
            });
        }
    }
}
