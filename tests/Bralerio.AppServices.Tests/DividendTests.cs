/*
 * Exercises dividend posting, profit-loss settings, holiday-aware date stepping and FIFO lot
 * matching against a shared database collection. Each test seeds its own funds, folios,
 * transactions, NAVs and dividends, then drives one business-logic class and checks the tables it
 * returns or the rows it posts. Lot builds a transaction row for a folio and fund, and its return
 * value is what the FIFO test later compares with SrNo. Purchases use transaction type 1 and
 * redemptions type 2, and the assertions show these adding and removing units.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Xunit;

namespace Bralerio.AppServices.Tests
{
    [Collection("db")]
    public class DividendTests
    {
        /// <summary>
        /// Used by the dividend, profit-loss and FIFO tests; option is narrowed to short? for the
        /// diviopti column and stays null when omitted, which the growth case relies on, while
        /// sweepFund is passed as given.
        /// </summary>
        private static int Lot(int folio, int fundId, int tranType, DateTime date, decimal units, decimal amount, int? option = null, int? sweepFund = null)
        {
            return Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", tranType, "trandate", date,
                "units", units, "amount", amount, "diviopti", option.HasValue ? (short?)option : null, "sweefundid", sweepFund);
        }

        [Fact]
        public void LoadingFillsBlankExDividendNAVsFromTheNextWorkingDayAndGivesClosingUnits()
        {
            int fundId = Db.Fund("Dividend Load Fund");
            int folio = Db.Insert("folio", "folinumb", "DL-1");
            // Holding at the 5 June record date is 80 bought minus 30 redeemed = 50; the 500-unit
            // purchase on 20 June falls after ToDate and must not count, giving the asserted
            // closing 50.
            Lot(folio, fundId, 1, new DateTime(2026, 5, 4), 80m, 800m);
            Lot(folio, fundId, 2, new DateTime(2026, 5, 20), 30m, 0m);
            Lot(folio, fundId, 1, new DateTime(2026, 6, 20), 500m, 5000m);          // after the record date
            // Record date Friday 5 June; Monday 8 June is this fund's holiday.
            Db.Insert("holiday", "holidate", new DateTime(2026, 6, 8), "fundid", fundId);
            // NAVs exist only on Friday 5 and Tuesday 9 June; with the weekend and the 8 June fund
            // holiday skipped, the next working day after the record date is 9 June, whose 12.5
            // fills the blank row.
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 6, 5), "nav", 12m);
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 6, 9), "nav", 12.5m);
            int blank = Db.Insert("dividend", "fundid", fundId, "recorddate", new DateTime(2026, 6, 5), "amount", 1m);
            // Same record date but with an ex-dividend NAV of 11 already entered: the load keeps
            // the 11 yet still fills the NAV date with 9 June, as asserted below.
            int entered = Db.Insert("dividend", "fundid", fundId, "recorddate", new DateTime(2026, 6, 5), "amount", 1m, "exdivnav", 11m);

            DataSet data = new DividendTransactionsPostingBL(Db.Lib).GetDetailData(
                Db.Parameters("FundID", fundId, "ToDate", new DateTime(2026, 6, 5)));

            // Rows are found by the dividend id, so the two same-dated dividends can be told
            // apart.
            DataRow filled = data.Tables["DividendData"].Select("diviid = " + blank).Single();
            Assert.Equal(12.5m, filled["Ex-Div. NAV"]);
            Assert.Equal(new DateTime(2026, 6, 9), filled["Ex-Div. NAV Date"]);
            DataRow kept = data.Tables["DividendData"].Select("diviid = " + entered).Single();
            Assert.Equal(11m, kept["Ex-Div. NAV"]);
            Assert.Equal(new DateTime(2026, 6, 9), kept["Ex-Div. NAV Date"]);
            Assert.Equal(50m, data.Tables["FolioCBUnitsData"].Rows.Cast<DataRow>().Single()["Amount"]);

            // A row whose lookup finds no NAV after it stays blank, even after a row that found one.
            int laterFund = Db.Fund("Dividend No Later NAV Fund");
            // The fund's only NAV is on 2 June: the 1 June dividend finds it, while the 3 June
            // dividend has none after it.
            Db.Insert("nav", "fundid", laterFund, "navdate", new DateTime(2026, 6, 2), "nav", 10m);
            Db.Insert("dividend", "fundid", laterFund, "recorddate", new DateTime(2026, 6, 1), "amount", 1m);
            int noNav = Db.Insert("dividend", "fundid", laterFund, "recorddate", new DateTime(2026, 6, 3), "amount", 1m);
            data = new DividendTransactionsPostingBL(Db.Lib).GetDetailData(Db.Parameters("FundID", laterFund, "ToDate", new DateTime(2026, 6, 5)));
            DataRow blankLeft = data.Tables["DividendData"].Select("diviid = " + noNav).Single();
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value }, new[] { blankLeft["Ex-Div. NAV"], blankLeft["Ex-Div. NAV Date"] });
        }

        [Fact]
        public void SavingPostsPayoutSweepAndGrowthTransactionsPerFolio()
        {
            int fundId = Db.Fund("Dividend Post Fund");
            int sweepFund = Db.Fund("Dividend Sweep Fund");
            Db.Execute("UPDATE fund SET fundclasid = 1, fundcateid = 2 WHERE fundid = @p0", fundId);
            int payout = Db.Insert("folio", "folinumb", "DP-payout");
            // Marked corporate, so its sweep uses corpdiviamount 1.5 rather than indidiviamount 2.
            int sweep = Db.Insert("folio", "folinumb", "DP-sweep", "iscorp", true);
            int growth = Db.Insert("folio", "folinumb", "DP-growth");
            // Per the assertions below, option 1 is paid out as type 4, option 3 is swept as type
            // 15 into sweepFund, and no option posts growth as type 11.
            Lot(payout, fundId, 1, new DateTime(2026, 1, 10), 100m, 1000m, 1);
            Lot(payout, fundId, 2, new DateTime(2026, 3, 1), 30m, 0m);
            Lot(sweep, fundId, 1, new DateTime(2026, 2, 1), 200m, 2000m, 3, sweepFund);
            // Bought 1 April, before the 3 July record date, so it joins the 200 units from
            // February for 250 held.
            Lot(sweep, fundId, 1, new DateTime(2026, 4, 1), 50m, 500m, 3, sweepFund);
            Lot(growth, fundId, 1, new DateTime(2026, 2, 1), 40m, 400m);
            // Record date is Friday 3 July, so the payout NAV comes from Monday 6 July; the sweep
            // fund's NAV is taken on the record date itself.
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 7, 6), "nav", 12.5m);
            Db.Insert("nav", "fundid", sweepFund, "navdate", new DateTime(2026, 7, 3), "nav", 20m);
            Db.Insert("dividend", "fundid", fundId, "recorddate", new DateTime(2026, 7, 3), "amount", 1m, "indidiviamount", 2m, "corpdiviamount", 1.5m);
            DividendTransactionsPostingBL bl = new DividendTransactionsPostingBL(Db.Lib);
            DataSet data = bl.GetDetailData(Db.Parameters("FundID", fundId, "ToDate", new DateTime(2026, 7, 3)));
            // The chosen dividends reach SaveData as a table named SelectedDividendData: a copy of
            // the loaded rows with ExNAV computed from the Ex-Div. NAV column plus TillDate,
            // ExDiviDate and ModiBy columns, of which only TillDate gets a value.
            DataTable selected = data.Tables["DividendData"].Copy();
            selected.TableName = "SelectedDividendData";
            selected.Columns.Add("ExNAV", typeof(decimal), "[Ex-Div. NAV]");
            selected.Columns.Add("TillDate", typeof(DateTime));
            selected.Columns.Add("ExDiviDate", typeof(DateTime));
            selected.Columns.Add("ModiBy", typeof(int));
            selected.Rows[0]["TillDate"] = new DateTime(2026, 7, 3);
            data.Tables.Add(selected);

            Assert.True(bl.SaveData(data));

            // Rows are picked by the three posted transaction types and these folios, and ordered
            // by foliid so the assertions can index rows 0 to 2.
            DataTable posted = Db.Query(@"SELECT foliid, fundid, trantypeid, trandate, amount, units, nettnav FROM mftransaction
                                          WHERE trantypeid IN (4, 11, 15) AND foliid IN (@p0, @p1, @p2) ORDER BY foliid", payout, sweep, growth);
            // One row per folio: the sweep folio's two lots post a single combined transaction.
            // Units are amount over NAV: 140 / 12.5 = 11.2 and 375 / 20 = 18.75, while growth
            // posts 0 units at 0 NAV.
            Assert.Equal(3, posted.Rows.Count);
            // Payout: the 70 units held x 2 = 140, at the ex-dividend NAV 12.5 on Monday 6 July.
            Assert.Equal(new object[] { payout, fundId, 4, new DateTime(2026, 7, 6), 140m, 11.2m, 12.5m }, posted.Rows[0].ItemArray);
            // Sweep (corporate): both lots grouped, 250 x 1.5 = 375 into the sweep fund at its NAV 20.
            Assert.Equal(new object[] { sweep, sweepFund, 15, new DateTime(2026, 7, 3), 375m, 18.75m, 20m }, posted.Rows[1].ItemArray);
            // Growth (no option given): 40 x 2 = 80 and no units.
            Assert.Equal(new object[] { growth, fundId, 11, new DateTime(2026, 7, 3), 80m, 0m, 0m }, posted.Rows[2].ItemArray);
        }

        [Fact]
        public void ProfitLossSettingFillsLastPriceAndAverageCostAndSavesSettings()
        {
            int fundId = Db.Fund("Profit Loss Fund");
            // Group 9 is the key settings are loaded and saved by; the "9~false" and "9~true"
            // arguments carry it before the tilde.
            int folio = Db.Insert("folio", "folinumb", "PL-1", "grouid", 9);
            // Purchases of 100 at 10 and 100 at 15 around a 50-unit redemption leave 150 units.
            Lot(folio, fundId, 1, new DateTime(2026, 3, 2), 100m, 1000m);
            Lot(folio, fundId, 2, new DateTime(2026, 3, 15), 50m, 0m);
            Lot(folio, fundId, 1, new DateTime(2026, 4, 1), 100m, 1500m);
            // LastPrice is asserted as 14, the 31 March NAV, not the later 16 from 2 April.
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 3, 31), "nav", 14m);
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 4, 2), "nav", 16m);
            ProfitLossSettingBL bl = new ProfitLossSettingBL(Db.Lib);

            DataSet plain = bl.GetDetailData("9~false");
            DataRow row = plain.Tables[1].Rows.Cast<DataRow>().Single();
            Assert.Equal(14m, row["LastPrice"]);
            // FIFO: 50 units left of the first lot (cost 500) and the second lot (1500): 2000 / 150,
            // the same on the plain load and on the last purchase date.
            Assert.Equal(13.33m, row["AvgCost"]);
            // 2000 / 150 is 13.333..., returned rounded to 13.33.
            Assert.Equal(13.33m, bl.GetDetailData("9~true").Tables[1].Rows[0]["AvgCost"]);
            // Settings are kept per group: a folio with none is left out.
            int ungrouped = Db.Insert("folio", "folinumb", "PL-2");
            Lot(ungrouped, fundId, 1, new DateTime(2026, 3, 2), 10m, 100m);
            // An empty argument loads every group's rows; filtering to this fund finds only the
            // grouped folio.
            DataRow[] all = bl.GetDetailData("").Tables[1].Select("FundID = " + fundId);
            Assert.Equal(folio, all.Single()["FoliID"]);

            // New settings row with a null id, group 9, the fund and folio, then 20, which reads
            // back as profitperc, and 10.
            plain.Tables[0].Rows.Add(DBNull.Value, 9, fundId, folio, 20m, 10m);
            Assert.True(bl.SaveData(plain));
            Assert.Equal(20m, bl.GetDetailData("9").Tables[0].Rows.Cast<DataRow>().Single()["profitperc"]);
        }

        [Fact]
        public void CheckDateSkipsHolidaysOfAllFundsAndThisFundAndWeekendsOnlyWhenAsked()
        {
            // A null FundID marks a holiday for every fund; a set FundID limits it to that fund.
            DataTable holidays = new DataTable();
            holidays.Columns.Add("HoliDate", typeof(DateTime));
            holidays.Columns.Add("FundID", typeof(int));
            holidays.Rows.Add(new DateTime(2026, 6, 8), DBNull.Value);     // Monday, all funds
            holidays.Rows.Add(new DateTime(2026, 6, 9), 7);                // Tuesday, fund 7 only
            NextExecutionDate next = new NextExecutionDate(Db.Lib);

            // Saturday 6 June with weekends skipped for fund 3: Saturday, Sunday and the all-fund
            // Monday holiday are passed, landing on Tuesday 9 June.
            Assert.Equal(new DateTime(2026, 6, 9), next.CheckDate(new DateTime(2026, 6, 6), 3, holidays, true));
            // Fund 7 also has 9 June off, so it moves one more day to Wednesday 10 June.
            Assert.Equal(new DateTime(2026, 6, 10), next.CheckDate(new DateTime(2026, 6, 6), 7, holidays, true));
            // With weekends not skipped, Saturday 6 June is no holiday and comes back unchanged.
            Assert.Equal(new DateTime(2026, 6, 6), next.CheckDate(new DateTime(2026, 6, 6), 3, holidays, false));
            // Holidays are still skipped without the weekend flag: Monday 8 June moves to Tuesday
            // 9 June.
            Assert.Equal(new DateTime(2026, 6, 9), next.CheckDate(new DateTime(2026, 6, 8), 3, holidays, false));
        }

        [Fact]
        public void CalculateFIFOLetsARedemptionUseUpTheOldestLotAndPartOfTheNext()
        {
            int fundId = Db.Fund("FIFO Fund");
            int folio = Db.Insert("folio", "folinumb", "FIFO-1");
            // Three purchases total 190 units: 100 for 1000, 50 for 600 and 40 for 400.
            Lot(folio, fundId, 1, new DateTime(2026, 1, 5), 100m, 1000m);
            int second = Lot(folio, fundId, 1, new DateTime(2026, 2, 5), 50m, 600m);
            int third = Lot(folio, fundId, 1, new DateTime(2026, 3, 5), 40m, 400m);
            // Redeeming 120 on 5 April uses all 100 of the oldest lot and 20 of the second,
            // leaving 30 + 40 = 70, the figure passed as the fourth argument below.
            Lot(folio, fundId, 2, new DateTime(2026, 4, 5), 120m, 0m);

            DataTable held = new CommonLibBL(Db.Lib).CalculateFIFO(folio, fundId, new DateTime(2026, 4, 30), 70m, 0);

            Assert.Equal(new[] { second, third }, held.Rows.Cast<DataRow>().Select(r => (int)r["SrNo"]));
            Assert.Equal(new[] { 30m, 40m }, held.Rows.Cast<DataRow>().Select(r => (decimal)r["Units"]));
            // The partly used lot keeps cost in proportion to units left: 600 x 30 / 50 = 360.
            Assert.Equal(360m, held.Rows[0]["Amount"]);
            // On 4 April, before the redemption, all three lots remain, with the full 190 passed.
            Assert.Equal(3, new CommonLibBL(Db.Lib).CalculateFIFO(folio, fundId, new DateTime(2026, 4, 4), 190m, 0).Rows.Count);
        }
    }
}
