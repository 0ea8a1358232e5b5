/*
 * Runs the brokerage BL classes against a real PostgreSQL database and checks amounts against
 * hand-traced figures in the comments. Each test seeds rows through Db, often under a fresh fund
 * and AMC from Db.Fund, so that its filters see only its own rows. It then calls a BL's GetData,
 * GetDetailData or SaveData. The voucher tests work out trail brokerage from FIFO lots and daily
 * NAVs. The batch tests share SeedBatches and the UpdateFirst and DeleteRow helpers, which take BL
 * methods as delegates. Every test joins the "db" collection, so the schema is built once before
 * them and they run one at a time.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Xunit;

namespace Bralerio.AppServices.Tests
{
    /// <summary>
    /// Joining this collection makes xUnit create DatabaseFixture, which rebuilds the schema from
    /// schema.sql before any test here runs.
    /// </summary>
    [Collection("db")]
    public class BrokerageTests
    {
        /// <summary>
        /// The voucher period of the first test, 1st to 10th January 2031; both ends count as trail
        /// days in its expected sums.
        /// </summary>
        private static readonly DateTime From = new DateTime(2031, 1, 1);
        private static readonly DateTime To = new DateTime(2031, 1, 10);

        [Fact]
        public void VoucherSumsUpfrontAndComputesTrailFromFifoLotsAndDailyNAVs()
        {
            int fundId = Db.Fund("Trail Fund");
            // The folios are put under the fund's own AMC, read back here because Db.Fund returns
            // only the fund id.
            int amcId = Convert.ToInt32(Db.Execute("SELECT amcid FROM fund WHERE fundid = @p0", fundId));
            int channel = Db.Insert("salechannel", "channame", "Channel A", "chanshorname", "CA", "tdsperc", 10m);
            // A channel with no folio or transaction: the test still expects exactly one voucher
            // row for it, with trail 0.
            int quiet = Db.Insert("salechannel", "channame", "Channel B", "chanshorname", "CB", "tdsperc", 10m);
            int folio = Db.Insert("folio", "folinumb", "F-1", "amcid", amcId, "investorname", "Investor", "salechanid", channel);
            // The 10000-unit lot bought before the period; in these seeds trantypeid 1 is a
            // purchase and 2 a redemption.
            Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", 1, "trandate", new DateTime(2030, 12, 1), "units", 10000m, "amount", 100000m);
            int inPeriod = Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", 1, "trandate", new DateTime(2031, 1, 5), "units", 5000m, "amount", 50000m);
            // Redeeming 12000 empties the older lot first, so only 3000 of the in-period lot earn
            // trail from the 8th on.
            Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", 2, "trandate", new DateTime(2031, 1, 8), "units", 12000m);
            // Upfront payable of 150 on the in-period purchase, expected back as the channel's
            // UpfrAmou.
            Db.Insert("upfrontpayable", "tranid", inPeriod, "salechanid", channel, "brokamount", 150m);
            // Another folio's lot of 1000 is partly redeemed on the 3rd and the rest on the 6th.
            int twice = Db.Insert("salechannel", "channame", "Channel C", "chanshorname", "CC", "tdsperc", 10m);
            int folioTwice = Db.Insert("folio", "folinumb", "F-2", "amcid", amcId, "investorname", "Investor", "salechanid", twice);
            Db.Insert("mftransaction", "foliid", folioTwice, "fundid", fundId, "trantypeid", 1, "trandate", new DateTime(2030, 12, 1), "units", 1000m, "amount", 10000m);
            Db.Insert("mftransaction", "foliid", folioTwice, "fundid", fundId, "trantypeid", 2, "trandate", new DateTime(2031, 1, 3), "units", 400m);
            // After this redemption the lot is empty, so channel C earns no trail from the 6th on.
            Db.Insert("mftransaction", "foliid", folioTwice, "fundid", fundId, "trantypeid", 2, "trandate", new DateTime(2031, 1, 6), "units", 600m);
            // NAV 10 to the 5th (none on the 4th: the 3rd's carries), 12 from the 6th.
            foreach (int day in new[] { 1, 2, 3, 5, 6, 7, 8, 9, 10 })
            {
                // One NAV row per listed day; the 4th has none, and the expected sums give it the
                // latest earlier NAV.
                Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2031, 1, day), "nav", day < 6 ? 10m : 12m);
            }
            // A single 1% yearly trail rate for holdings 0 to 365 days old, in force before every
            // date used, so no other band enters the sums.
            Db.Insert("brokeragerate", "fundid", fundId, "istrail", true, "effedate", new DateTime(2030, 1, 1), "mindays", 0, "maxdays", 365, "brokrate", 1m);

            // Both upfront and trail are requested, so each voucher row carries UpfrAmou and
            // TraiAmou together.
            DataTable vouchers = new BrokerageVoucherBL(Db.Lib).GetData(
                Db.Parameters("FromDate", From, "ToDate", To, "IsUpfront", true, "IsTrail", true));

            // FIFO: the redemption of 12000 on the 8th takes the 10000 bought before the period
            // and 2000 of the 5000 bought on the 5th. Trail = cumulative NAV x units x 1% / 365:
            // old lot, 1st-7th: 74 x 10000; new lot, 5th-7th: 34 x 5000; its remaining 3000,
            // 8th-10th: 36 x 3000; (740000 + 170000 + 108000) x 0.01 / 365 = 27.89.
            DataRow voucher = vouchers.Select("SaleChanID = " + channel).Single();
            Assert.Equal(150m, voucher["UpfrAmou"]);
            Assert.Equal(27.89m, voucher["TraiAmou"]);
            // TDS is the channel's 10% of upfront plus trail: (150 + 27.89) x 0.1 = 17.789; the
            // net is 177.89 - 17.789 = 160.101.
            Assert.Equal(17.789m, voucher["TDSAmou"]);
            Assert.Equal(160.101m, voucher["OrigNettAmou"]);
            Assert.Equal(0m, vouchers.Select("SaleChanID = " + quiet).Single()["TraiAmou"]);
            // 1000 units 1st-2nd (20 x 1000), then 600 units 3rd-5th (30 x 600): 380 x 0.01 / 365 = 1.04.
            Assert.Equal(1.04m, vouchers.Select("SaleChanID = " + twice).Single()["TraiAmou"]);
        }

        /// <summary>
        /// Seeds a purchase on 3 February 2031 at a price of 10 (units = amount / 10), with the
        /// given entry load and brokfromid 7, and returns its tranid.
        /// </summary>
        private static int Transaction(int fundId, int folio, decimal amount, decimal load)
        {
            return Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", 1, "trandate", new DateTime(2031, 2, 3),
                "amount", amount, "units", amount / 10, "tranloadamou", load, "brokfrom", 1, "brokfromid", 7);
        }

        [Fact]
        public void BatchEditPricesRowsWithoutARateFromTheOfferedRateAndSavesThem()
        {
            int fundId = Db.Fund("Batch Edit Fund");
            int folio = Db.Insert("folio", "folinumb", "F-BE");
            // The rate with no brokfromid is the one the expected figures use; its calcon 2 bills
            // on the amount net of load.
            Db.Insert("brokeragerate", "fundid", fundId, "effedate", new DateTime(2031, 1, 1), "brokrate", 2.5m, "calcon", (short)2);
            // A higher rate tied to brokfromid 8; Transaction seeds brokfromid 7, and the expected
            // 2.5 shows this rate is not picked.
            Db.Insert("brokeragerate", "fundid", fundId, "effedate", new DateTime(2031, 1, 1), "brokfromid", 8, "brokrate", 9m, "calcon", (short)1);
            // No offered rate is stored, so the BL is expected to fill 2.5 and calcon 2 from the
            // rate table.
            int offered = Db.Insert("upfrontreceivable", "tranid", Transaction(fundId, folio, 10000m, 200m), "brokcredamou", 200m);
            // Already holds rate 1 with calcon 1, so its bill stays at that rate on the gross
            // amount.
            int stored = Db.Insert("upfrontreceivable", "tranid", Transaction(fundId, folio, 10000m, 200m), "brokrateoffe", 1m, "calcon", (short)1, "brokcredamou", 90m);
            var filter = Db.Parameters("FundID", fundId);
            UpfrontBrokerageBatchEditBL bl = new UpfrontBrokerageBatchEditBL(Db.Lib);

            DataSet detail = bl.GetDetailData(filter);
            DataTable rows = detail.Tables["UBBatchEditDetailData"];
            DataRow net = rows.Select("upfrreceid = " + offered).Single();
            Assert.Equal(2.5m, net["BrokRateOffe"]);
            Assert.Equal(245m, net["BrokBillAmou"]);       // (10000 - 200) x 2.5%
            // BrokDiff is the bill less the credited amount: 245 - 200 = 45.
            Assert.Equal(45m, net["BrokDiff"]);
            Assert.Equal(100m, rows.Select("upfrreceid = " + stored).Single()["BrokBillAmou"]);   // gross: 10000 x 1%
            // GetData is expected to price the same row as GetDetailData does.
            Assert.Equal(245m, bl.GetData(filter).Select("upfrreceid = " + offered).Single()["BrokBillAmou"]);
            // The whole detail set is saved, including the filled rate and bill, which the next
            // lines read straight from the table.
            Assert.True(bl.SaveData(detail));

            DataRow saved = Db.Query("SELECT * FROM upfrontreceivable WHERE upfrreceid = @p0", offered).Rows[0];
            Assert.Equal(2.5m, saved["brokrateoffe"]);
            // calcon comes back as a smallint, hence the short in the expected value.
            Assert.Equal((short)2, saved["calcon"]);
            Assert.Equal(245m, saved["brokbillamou"]);
        }
    
        [Fact]
        public void VoucherPricesTrailOfALotUnderTheLotsOwnChannel()
        {
            int fundId = Db.Fund("Channel Lot Fund");
            int amcId = Convert.ToInt32(Db.Execute("SELECT amcid FROM fund WHERE fundid = @p0", fundId));
            int alpha = Db.Insert("salechannel", "channame", "Alpha");
            int gamma = Db.Insert("salechannel", "channame", "Gamma");
            int folio = Db.Insert("folio", "folinumb", "F-3", "amcid", amcId, "investorname", "Investor", "salechanid", alpha);
            // The transaction names its own sale channel, Gamma, unlike the folio's Alpha, and the
            // trail is expected under Gamma.
            Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", 1, "trandate", new DateTime(2032, 2, 1),
                "units", 100m, "amount", 1000m, "salechanid", gamma);
            // The only NAV is on the period's first day; all 10 days to the 10th use it, giving
            // 112 NAV-days.
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2032, 3, 1), "nav", 11.2m);
            Db.Insert("brokeragerate", "fundid", fundId, "istrail", true, "effedate", new DateTime(2030, 1, 1), "mindays", 0, "maxdays", 365, "brokrate", 1m);

            // IsUpfront is false, so only trail is checked; the lot bought in February is held
            // from the period's first day.
            DataTable vouchers = new BrokerageVoucherBL(Db.Lib).GetData(Db.Parameters("FromDate", new DateTime(2032, 3, 1),
                "ToDate", new DateTime(2032, 3, 10), "IsUpfront", false, "IsTrail", true));

            // 10 days at 11.2: 112 x 100 x 1% / 365.
            Assert.Equal(0.31m, vouchers.Select("SaleChanID = " + gamma).Single()["TraiAmou"]);
            // The folio's own channel still gets a voucher row, but with no trail.
            Assert.Equal(0m, vouchers.Select("SaleChanID = " + alpha).Single()["TraiAmou"]);
        }

        [Fact]
        public void ReconciliationBillsUnbilledRowsFromTheRateInForceAndItsBasisAndSavesThem()
        {
            int gross = Db.Fund("Reconciliation Gross Fund");
            int net = Db.Fund("Reconciliation Net Fund");
            int folio = Db.Insert("folio", "folinumb", "F-RC");
            Db.Insert("brokeragerate", "fundid", gross, "effedate", new DateTime(2031, 1, 1), "brokrate", 3m, "calcon", (short)1);
            // This 5% rate starts after the 3 February 2031 transactions, so the 3% rate is the
            // one in force for them.
            Db.Insert("brokeragerate", "fundid", gross, "effedate", new DateTime(2031, 6, 1), "brokrate", 5m, "calcon", (short)1);
            Db.Insert("brokeragerate", "fundid", net, "effedate", new DateTime(2031, 1, 1), "brokrate", 0.75m, "calcon", (short)2);
            // No bill is stored, so the BL is expected to work it out: calcon 1 is gross, so the
            // load of 100 is ignored and 10000 x 3% = 300.
            int unbilled = Db.Insert("upfrontreceivable", "tranid", Transaction(gross, folio, 10000m, 100m));
            // A row already billed keeps its stored 50.
            int billed = Db.Insert("upfrontreceivable", "tranid", Transaction(gross, folio, 10000m, 100m), "brokbillamou", 50m);
            int onNet = Db.Insert("upfrontreceivable", "tranid", Transaction(net, folio, 10000m, 100m));
            UpfrontBrokerageReconcillationBL bl = new UpfrontBrokerageReconcillationBL(Db.Lib);

            DataTable rows = bl.GetData(Db.Parameters("FundID", gross));
            Assert.Equal(300m, rows.Select("upfrreceid = " + unbilled).Single()["BrokBillAmou"]);    // 10000 x 3%
            Assert.Equal(3m, rows.Select("upfrreceid = " + unbilled).Single()["BrokRate"]);
            Assert.Equal(50m, rows.Select("upfrreceid = " + billed).Single()["BrokBillAmou"]);
            Assert.Equal(74.25m, bl.GetData(Db.Parameters("FundID", net)).Select("upfrreceid = " + onNet).Single()["BrokBillAmou"]);   // 9900 x 0.75%
            // This SaveData takes a DataSet, so InSet wraps the table GetData returned.
            Assert.True(bl.SaveData(InSet(rows)));

            // Only the unbilled row's computed bill is checked in the table after the save.
            Assert.Equal(300m, Db.Execute("SELECT brokbillamou FROM upfrontreceivable WHERE upfrreceid = @p0", unbilled));
        }

        /// <summary>
        /// A fund with two transactions, each with payable and receivable upfront brokerage and
        /// trail rows; returns the filter for its AMC and fund in February 2031.
        /// </summary>
        private static Bralerio.Shared.DBParameters SeedBatches(string name)
        {
            // A fresh fund per call keeps each batch test's filter to its own two transactions.
            int fundId = Db.Fund(name);
            int amcId = Convert.ToInt32(Db.Execute("SELECT amcid FROM fund WHERE fundid = @p0", fundId));
            int folio = Db.Insert("folio", "folinumb", name);
            for (int i = 1; i <= 2; i++)
            {
                // Amounts 1000 and 2000 with no load; upfront amounts are 10 and 20 and trail
                // amounts 5 and 10, dated the 1st and 2nd, so the expected arrays can tell the
                // rows apart.
                int tranId = Transaction(fundId, folio, 1000m * i, 0m);
                Db.Insert("upfrontpayable", "tranid", tranId, "brokamount", 10m * i);
                Db.Insert("upfrontreceivable", "tranid", tranId, "brokcredamou", 10m * i);
                Db.Insert("trailpayable", "amcid", amcId, "fundid", fundId, "foliid", folio, "fromdate", new DateTime(2031, 2, i), "trailamount", 5m * i);
                Db.Insert("trailreceivable", "amcid", amcId, "fundid", fundId, "foliid", folio, "fromdate", new DateTime(2031, 2, i), "trailamount", 5m * i);
            }
            return Db.Parameters("AMCID", amcId, "FundID", fundId, "FromDate", new DateTime(2031, 2, 1), "ToDate", new DateTime(2031, 2, 28));
        }

        private static DataSet InSet(DataTable table)
        {
            // DataSet.Tables.Add throws if the table already belongs to a DataSet, so only a table
            // returned on its own can be wrapped.
            DataSet set = new DataSet();
            set.Tables.Add(table);
            return set;
        }

        private static decimal[] Column(DataTable rows, string column)
        {
            // Convert.ToDecimal throws on DBNull, so every row read must hold a value in the
            // column.
            return rows.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r[column])).ToArray();
        }

        /// <summary>
        /// Changes the first detail row's column to 99 through the batch-update BL and reads it back.
        /// </summary>
        private static decimal[] UpdateFirst(string name, Func<object, DataSet> getDetail, Func<DataSet, bool> save,
            Func<object, DataTable> get, string table, string column)
        {
            var filter = SeedBatches(name);
            DataSet detail = getDetail(filter);
            // Only the first detail row changes; the expected arrays assume rows come back in
            // seeding order, so the second keeps its seeded amount.
            detail.Tables[table].Rows[0][column] = 99m;
            Assert.True(save(detail));
            return Column(get(filter), column);
        }

        /// <summary>
        /// Deletes one row through the batch-delete BL and reads the rest back.
        /// </summary>
        private static decimal[] DeleteRow(string name, int index, Func<object, DataTable> get, Func<DataTable, bool> save, string column)
        {
            var filter = SeedBatches(name);
            DataTable rows = get(filter);
            // Delete marks the row as Deleted rather than removing it, so the save can still see
            // which row to delete.
            rows.Rows[index].Delete();
            Assert.True(save(rows));
            return Column(get(filter), column);
        }

        [Fact]
        public void UpfrontPayableBatchUpdateSavesAChangedAmount()
        {
            var bl = new UpfrontPayableBatchUpdateBL(Db.Lib);
            Assert.Equal(new[] { 99m, 20m }, UpdateFirst("UP update", bl.GetDetailData, bl.SaveData, bl.GetData, "UpfrontPayableData", "brokamount"));
        }

        [Fact]
        public void UpfrontPayableBatchDeleteDeletesTheDeletedRows()
        {
            var bl = new UpfrontPayableBatchDeleteBL(Db.Lib);
            // The first row (10) is deleted, leaving 20.
            Assert.Equal(new[] { 20m }, DeleteRow("UP delete", 0, bl.GetData, bl.SaveData, "brokamount"));
        }

        [Fact]
        public void UpfrontReceivableBatchUpdateSavesAChangedAmount()
        {
            var bl = new UpfrontReceivableBatchUpdateBL(Db.Lib);
            Assert.Equal(new[] { 99m, 20m }, UpdateFirst("UR update", bl.GetDetailData, bl.SaveData, bl.GetData, "UpfrontReceivableData", "brokcredamou"));
        }

        [Fact]
        public void UpfrontReceivableBatchDeleteDeletesTheDeletedRows()
        {
            var bl = new UpfrontReceivableBatchDeleteBL(Db.Lib);
            // Deleting the second row (20) leaves 10; this BL's SaveData takes a DataSet.
            Assert.Equal(new[] { 10m }, DeleteRow("UR delete", 1, bl.GetData, rows => bl.SaveData(InSet(rows)), "brokcredamou"));
        }

        [Fact]
        public void TrailPayableBatchUpdateSavesAChangedAmount()
        {
            var bl = new TrailPayableBatchUpdateBL(Db.Lib);
            Assert.Equal(new[] { 99m, 10m }, UpdateFirst("TP update", bl.GetDetailData, bl.SaveData, bl.GetData, "TrailPayableData", "trailamount"));
        }

        [Fact]
        public void TrailPayableBatchDeleteDeletesTheDeletedRows()
        {
            var bl = new TrailPayableBatchDeleteBL(Db.Lib);
            // The trail rows are 5 and 10; deleting the first leaves 10.
            Assert.Equal(new[] { 10m }, DeleteRow("TP delete", 0, bl.GetData, bl.SaveData, "trailamount"));
        }

        [Fact]
        public void TrailReceivableBatchUpdateSavesAChangedAmount()
        {
            var bl = new TrailReceivableBatchUpdateBL(Db.Lib);
            Assert.Equal(new[] { 99m, 10m }, UpdateFirst("TR update", bl.GetDetailData, bl.SaveData, bl.GetData, "TrailReceivableData", "trailamount"));
        }

        [Fact]
        public void TrailReceivableBatchDeleteDeletesTheDeletedRows()
        {
            var bl = new TrailReceivableBatchDeleteBL(Db.Lib);
            Assert.Equal(new[] { 10m }, DeleteRow("TR delete", 0, bl.GetData, rows => bl.SaveData(InSet(rows)), "trailamount"));
        }

        [Fact]
        public void TrailBrokerageRatesAreSavedAndReadBack()
        {
            int fundId = Db.Fund("Trail Rate Fund");
            var filter = Db.Parameters("FundID", fundId);
            TrailBrokerageBL bl = new TrailBrokerageBL(Db.Lib);
            DataSet rates = bl.GetDetailData(filter);
            // NewRow takes its columns from the table GetDetailData returned, so the rate needs no
            // schema of its own.
            DataRow rate = rates.Tables["TrailBrokerageData"].NewRow();
            rate["fundid"] = fundId;
            rate["effedate"] = new DateTime(2024, 7, 1);
            rate["mindays"] = 0;
            rate["maxdays"] = 365;
            rate["brokrate"] = 0.55m;
            rates.Tables["TrailBrokerageData"].Rows.Add(rate);
            Assert.True(bl.SaveData(rates));
            Assert.Equal(new[] { 0.55m }, Column(bl.GetData(filter), "brokrate"));
            // The trail rate saved above is in force on 1 January 2025, yet GetBrokerageOffered is
            // expected to return a BrokerageRate of 0 for this fund.
            Assert.Equal(0, new CommonLibBL(Db.Lib).GetBrokerageOffered(new DateTime(2025, 1, 1), fundId, 1, 1000m, 100m, 0, 0, 0)
                .Item("BrokerageRate").Value);
        }

        [Fact]
        public void SpecialBrokerageIsSavedAndChanged()
        {
            int fundId = Db.Fund("Special Brokerage Fund");
            var filter = Db.Parameters("FundID", fundId);
            SpecialBrokerageBL bl = new SpecialBrokerageBL(Db.Lib);
            DataTable rows = bl.GetData(filter);
            // The values are positional and follow the column order of the table GetData returned;
            // DBNull leaves those columns empty.
            rows.Rows.Add(DBNull.Value, DBNull.Value, fundId, DBNull.Value, new DateTime(2031, 1, 1), new DateTime(2031, 3, 31), 1.25m);
            Assert.True(bl.SaveData(rows));
            rows = bl.GetData(filter);
            // Editing the saved row and saving again must update it in place, as a single rate of
            // 1.5 is expected afterwards.
            rows.Rows[0]["brokrate"] = 1.5m;
            Assert.True(bl.SaveData(rows));
            Assert.Equal(new[] { 1.5m }, Column(bl.GetData(filter), "brokrate"));
        }

        [Fact]
        public void ApplicationBrowserSavesNominees()
        {
            int folio = Db.Insert("folio", "folinumb", "F-NOM");
            var filter = Db.Parameters("FoliID", folio);
            AppplicationBrowserBL bl = new AppplicationBrowserBL(Db.Lib);
            DataTable nominees = bl.GetData(filter);
            // Positional values in the column order GetData returns; SaveDeta takes a DataSet,
            // hence InSet.
            nominees.Rows.Add(DBNull.Value, folio, "Nominee One", "Spouse", 100m);
            Assert.True(bl.SaveDeta(InSet(nominees)));
            // Exactly one nominee is expected for the new folio.
            Assert.Equal("Nominee One", bl.GetData(filter).Rows.Cast<DataRow>().Single()["nominame"]);
        }
    }
}
