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

        private const string HoldingJoins =
            " FROM mftransaction t JOIN trantype tt ON tt.trantypeid = t.trantypeid JOIN folio f ON f.foliid = t.foliid ";

        private static void AddDividend()
        {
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

            Add("MF.PROFITLOSSSETTING", new SelectorSql
            {
                GetData = @"SELECT nav AS ""LastPrice"" FROM nav WHERE fundid = @fundId::int AND navdate <= @tranDate::timestamp
                            ORDER BY navdate DESC LIMIT 1",
                Details = Tables(
                    T("ProfitLossSettingData",
                      @"SELECT * FROM profitlosssetting WHERE NULLIF(@FilterBy::text, '') IS NULL OR grouid = NULLIF(@FilterBy::text, '')::int
                        ORDER BY plsetid"),
                    T("ProfitLossDetailData",
                      @"SELECT t.fundid AS ""FundID"", f.grouid AS ""GrouID"", t.foliid AS ""FoliID"",
                               MAX(CASE WHEN tt.isinward THEN t.trandate END) AS ""LastPurcDate"",
                               SUM(CASE WHEN tt.isinward THEN t.amount ELSE 0 END) AS ""TotalInvestment"",
                               SUM(" + SignedUnits + @") AS ""Units"", NULL::numeric AS ""LastPrice"", NULL::numeric AS ""AvgCost""" + HoldingJoins +
                      @"WHERE NULLIF(@FilterBy::text, '') IS NULL OR f.grouid = NULLIF(@FilterBy::text, '')::int
                        GROUP BY t.fundid, f.grouid, t.foliid ORDER BY t.foliid, t.fundid")),
                Saves = Saves(S("ProfitLossSettingData", "profitlosssetting"))
            });
        }
    }
}
