/*
 * Builds the dividend and profit/loss selectors on a shared view of holdings. LiveTransactions
 * drops reversed transactions, HoldingJoins adds each transaction's type and folio, and
 * SignedUnits makes units positive or negative depending on whether the type is inward.
 * MF.Dividend lists dividends together with each folio's positive holding at the cut-off, and
 * MF.PROFITLOSSSETTING values grouped folios at first-in-first-out cost. The same fragments also
 * serve the lot, instalment and top-customer queries.
 */
namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// Dividend posting and profit/loss setting.
    /// </summary>
    internal static partial class Queries
    {
        /// <summary>
        /// Units in or out of the folio: inward types add, the others take away.
        /// </summary>
        private const string SignedUnits = "CASE WHEN tt.isinward THEN t.units ELSE -t.units END";

        /// <summary>
        /// The transactions that count for a folio's units and for posted instalments: all but
        /// the reversed ones.
        /// </summary>
        private const string LiveTransactions = "(SELECT * FROM mftransaction WHERE tranid NOT IN (SELECT tranid FROM reversal))";

        /// <summary>
        /// Its leading and trailing spaces let it be pasted straight between a select list and the
        /// following JOIN or WHERE. Callers rely on its aliases t, tt and f.
        /// </summary>
        private const string HoldingJoins =
            " FROM " + LiveTransactions + " t JOIN trantype tt ON tt.trantypeid = t.trantypeid JOIN folio f ON f.foliid = t.foliid ";

        private static void AddDividend()
        {
            // Each DividendData filter is dropped when its parameter is null, so with all three
            // null every dividend is listed. FolioCBUnitsData gives each folio's net units in
            // FundID up to ToDate (all dates when ToDate is null) under the column Amount, with
            // IsCorp taken from the folio. For example, buying 100 and redeeming 30 gives 70,
            // while a folio redeemed down to 0 is removed by HAVING.
            Add("MF.Dividend", new SelectorSql
            {
                Details = Tables(
                    T("DividendData",
                      @"SELECT d.diviid, d.fundid AS ""FundID"", fu.amcid AS ""AMCID"", fu.fundname AS ""FundName"",
                               fu.fundclasid AS ""FundClasID"", fu.fundcateid AS ""FundCateID"", d.recorddate AS ""RECORD DATE"",
                               d.recorddate AS ""TranDate"", d.amount AS ""Amount"", d.indidiviamount AS ""IndiDiviAmount"",
                               d.corpdiviamount AS ""CorpDiviAmount"", d.exdivnav AS ""Ex-Div. NAV"", d.exdivnavdate AS ""Ex-Div. NAV Date""
                        FROM dividend d JOIN fund fu ON fu.fundid = d.fundid
                        WHERE (@FundID::int IS NULL OR d.fundid = @FundID::int)
                        AND (@FromDate::timestamp IS NULL OR d.recorddate >= @FromDate::timestamp)
                        AND (@ToDate::timestamp IS NULL OR d.recorddate <= @ToDate::timestamp)
                        ORDER BY d.recorddate, d.diviid"),
                    T("FolioCBUnitsData",
                      @"SELECT t.foliid AS ""FoliID"", f.iscorp AS ""IsCorp"", SUM(" + SignedUnits + @") AS ""Amount""" + HoldingJoins +
                      @"WHERE t.fundid = @FundID::int AND (@ToDate::timestamp IS NULL OR t.trandate <= @ToDate::timestamp)
                        GROUP BY t.foliid, f.iscorp HAVING SUM(" + SignedUnits + ") > 0 ORDER BY t.foliid")),
                Saves = Saves(S("TransactionDetailData", "mftransaction", true))
            });

            // GetData is the last NAV on or before tranDate, and a null or empty FilterBy lists
            // every setting and every grouped folio. The outward window has no ORDER BY, so every
            // row carries the folio's whole outward total. Take lots of 100 units costing 1000 and
            // 50 costing 600, with 120 units out: the running inward totals are 100 and 150, so
            // the first lot keeps 0 units and the second keeps 30. That gives TotalInvestment 360
            // and Units 30. The units > 0 test avoids dividing by zero.
            Add("MF.PROFITLOSSSETTING", new SelectorSql
            {
                GetData = @"SELECT nav AS ""LastPrice"" FROM nav WHERE fundid = @fundId::int AND navdate <= @tranDate::timestamp
                            ORDER BY navdate DESC LIMIT 1",
                Details = Tables(
                    T("ProfitLossSettingData",
                      @"SELECT * FROM profitlosssetting WHERE NULLIF(@FilterBy::text, '') IS NULL OR grouid = NULLIF(@FilterBy::text, '')::int
                        ORDER BY plsetid"),
                    // TotalInvestment is the cost of the units still held: the outward units take
                    // the oldest inward lots first, so a lot keeps what its running inward total
                    // exceeds them by, at most its own units.
                    T("ProfitLossDetailData",
                      @"SELECT l.fundid AS ""FundID"", l.grouid AS ""GrouID"", l.foliid AS ""FoliID"",
                               MAX(CASE WHEN l.isinward THEN l.trandate END) AS ""LastPurcDate"",
                               SUM(CASE WHEN l.isinward AND l.units > 0
                                   THEN l.amount * GREATEST(0, LEAST(l.units, l.inward - l.outward)) / l.units ELSE 0 END) AS ""TotalInvestment"",
                               SUM(l.signed) AS ""Units"", NULL::numeric AS ""LastPrice"", NULL::numeric AS ""AvgCost""
                        FROM (SELECT t.fundid, f.grouid, t.foliid, tt.isinward, t.trandate, t.units, t.amount, " + SignedUnits + @" AS signed,
                                     SUM(CASE WHEN tt.isinward THEN t.units ELSE 0 END)
                                         OVER (PARTITION BY t.foliid, t.fundid ORDER BY t.trandate, t.tranid) AS inward,
                                     SUM(CASE WHEN tt.isinward THEN 0 ELSE t.units END) OVER (PARTITION BY t.foliid, t.fundid) AS outward"
                        + HoldingJoins + @"WHERE f.grouid IS NOT NULL
                              AND (NULLIF(@FilterBy::text, '') IS NULL OR f.grouid = NULLIF(@FilterBy::text, '')::int)) l
                        GROUP BY l.fundid, l.grouid, l.foliid ORDER BY l.foliid, l.fundid")),
                Saves = Saves(S("ProfitLossSettingData", "profitlosssetting"))
            });
        }
    }
}
