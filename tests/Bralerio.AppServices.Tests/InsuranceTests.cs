/*
 * Checks insurance product snapshots, charge screens, policy alteration and follow-up dates, fund
 * performance and benchmark returns, top-customer and bulk-email reports, and NAV comparison
 * pivots. Tests seed rows in a shared database collection, call one business-logic class each and
 * compare returned tables, formatted text or stored values. Report turns name-value pairs into
 * ProcessParameters for the calls that take that type, and Product builds an insurer and a product
 * whose fixed field values reappear, formatted, in the snapshot assertions.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Bralerio.Shared;
using Bralerio.Shared.Report;
using Xunit;

namespace Bralerio.AppServices.Tests
{
    [Collection("db")]
    public class InsuranceTests
    {
        /// <summary>
        /// Copies each DBParameter made from the name-value pairs into a fresh ProcessParameters,
        /// keeping their order.
        /// </summary>
        private static ProcessParameters Report(params object[] nameValues)
        {
            ProcessParameters parameters = new ProcessParameters();
            foreach (DBParameter parameter in Db.Parameters(nameValues))
            {
                parameters.Add(parameter);
            }
            return parameters;
        }

        /// <summary>
        /// The product code is the first three letters upper-cased, so "Health Shield" gives "HEA";
        /// a name shorter than three characters throws in Substring.
        /// </summary>
        private static int Product(string name)
        {
            int insurer = Db.Insert("insurer", "insuname", name + " Insurance");
            return Db.Insert("product", "prodcode", name.Substring(0, 3).ToUpper(), "prodname", name, "insuid", insurer,
                "stardate", new DateTime(2020, 4, 1), "ishealthplan", true, "isulipplan", true, "plantype", "ULIP",
                "hospitalcash", "1000 a day", "miniage", 18, "maxiage", 60, "modeallo", "YHM", "surrchar", "2% in year 1");
        }

        [Fact]
        public void ProductSnapshotLettersTheChargesAndListsTheRiders()
        {
            int product = Product("Health Shield");
            Db.Insert("rider", "prodid", product, "ridename", "Accident Benefit");
            Db.Insert("rider", "prodid", product, "ridename", "Critical Illness");
            Db.Insert("fundmanagementcharge", "prodid", product, "fundshorname", "Equity", "charges", 1.35m);
            Db.Insert("fundmanagementcharge", "prodid", product, "fundshorname", "Debt", "charges", 1m);
            // Rows with a lower term bound of 1 and no upper bound.
            Db.Insert("premiumallocationcharge", "prodid", product, "termfrom", 1, "poliyearfrom", 1, "poliyearto", 1, "allochar", 5m, "unit", "P");
            // Initial charge unit R prints as "Rs. 60.00", and the increase with unit and mode P
            // as "5.00% for each Policy Year", per the assertion below.
            Db.Insert("policyadmincharge", "prodid", product, "termfrom", 1, "initchar", 60m, "initcharunit", "R", "incrrate", 5m, "incrunit", "P", "incrmode", "P");

            DataSet snapshot = new ProductSnapshotBLMI(Db.Lib).GetDetailData(Db.Parameters("ProdID", product));

            // The product row holds code, name, insurer name (product name plus " Insurance"),
            // start date as dd/MMM/yyyy, "In Force" and an empty last field.
            Assert.Equal(new object[] { "HEA", "Health Shield", "Health Shield Insurance", "01/Apr/2020", "In Force", "" },
                snapshot.Tables["ProductData"].Rows[0].ItemArray);
            DataTable features = snapshot.Tables["FeatureData"];
            // Riders are numbered from 1 and joined by newlines, with no trailing newline.
            Assert.Equal("1) Accident Benefit\n2) Critical Illness", features.Select("Features = 'Riders Available'").Single()["Data"]);
            Assert.Equal("1000 a day", features.Select("Features = 'Hospital Cash'").Single()["Data"]);
            DataTable charges = snapshot.Tables["ChargesData"];
            // The fund-management type appears twice, and the assertion on Rows[1] shows that row
            // holds the formatted list of fund charges.
            Assert.Equal(new[] { "[A] Fund Management Charges", "[A] Fund Management Charges", "[B] Premium Allocation Charges",
                "[C] Policy Administration Charges", "[D] Surrender Charges" }, charges.Rows.Cast<DataRow>().Select(r => (string)r["ChargeType"]));
            // Each fund name is padded to 22 characters (Equity 6 + 16, Debt 4 + 18), then the
            // charge with two decimals and a percent sign, each line ending in a newline.
            Assert.Equal("Equity" + new string(' ', 16) + "1.35%\nDebt" + new string(' ', 18) + "1.00%\n", charges.Rows[1]["Charge"]);
            // The allocation row with term from 1 and no upper bound starts with "1)" alone,
            // without Premium Term or Mode lines, and the policy-year range "1-1" is padded to 20
            // characters before the charge.
            Assert.Equal("1)\nPolicy Year    Charge\n1-1" + new string(' ', 17) + "5.00%\n", charges.Rows[2]["Charge"]);
            Assert.Equal("1) Initial Charge  will be Rs. 60.00\nIncreased by 5.00% for each Policy Year.\n", charges.Rows[3]["Charge"]);
            // The mode letters Y, H and M are spelled out and joined with commas.
            Assert.Equal("Yearly, Half Yearly, Monthly", snapshot.Tables["BoundaryData"].Select("Condn = 'Mode of Premium'").Single()["Data"]);
        }

        [Fact]
        public void ProductSnapshotGroupsAnAllocationChargeAddedLaterUnderItsBlock()
        {
            int product = Product("Allocation Order");
            PremiumAllocationChargesBLMI allocation = new PremiumAllocationChargesBLMI(Db.Lib);
            // Values are positional; the expected text shows positions 4 and 5 as the premium-term
            // range, 8 the mode, 9 and 10 the policy-year range, 11 the charge and 12 its unit.
            DataTable rows = allocation.GetData(Db.Parameters("ProdID", product));
            rows.Rows.Add(DBNull.Value, product, DBNull.Value, DBNull.Value, 5, 10, DBNull.Value, DBNull.Value, "Y", 1, 1, 5m, "P");
            rows.Rows.Add(DBNull.Value, product, DBNull.Value, DBNull.Value, 11, 20, DBNull.Value, DBNull.Value, "Y", 1, 1, 4m, "P");
            Assert.True(allocation.SaveData(rows));
            rows = allocation.GetData(Db.Parameters("ProdID", product));
            // Saved after the 11-20 block exists, yet it is expected under the 5-10 block; its
            // years 11-99 print as "11 & above".
            rows.Rows.Add(DBNull.Value, product, DBNull.Value, DBNull.Value, 5, 10, DBNull.Value, DBNull.Value, "Y", 11, 99, 0m, "P");
            Assert.True(allocation.SaveData(rows));

            DataTable charges = new ProductSnapshotBLMI(Db.Lib).GetDetailData(Db.Parameters("ProdID", product)).Tables["ChargesData"];

            // Blocks are numbered in term order and separated by a blank line, each listing its
            // policy-year rows under the header.
            Assert.Equal("1)Premium Term : 5-10\nMode : Y\nPolicy Year    Charge\n1-1" + new string(' ', 17) + "5.00%\n11 & above     0.00%\n"
                + "\n2)Premium Term : 11-20\nMode : Y\nPolicy Year    Charge\n1-1" + new string(' ', 17) + "4.00%\n",
                charges.Select("ChargeType LIKE '%Premium Allocation%'").Single()["Charge"]);
        }

        [Fact]
        public void ProductBrowserAndChargeScreensSaveAndFind()
        {
            int product = Product("Charge Guard");
            // A partial name is enough for the browser to find the product.
            Assert.Equal(product, new ProductSnapshotBrowserBLMI(Db.Lib).GetData("Charge Gu").Rows.Cast<DataRow>().Single()["ProdID"]);
            var filter = Db.Parameters("ProdID", product);

            PolicyAdminChargesBLMI admin = new PolicyAdminChargesBLMI(Db.Lib);
            DataTable adminRows = admin.GetData(filter);
            // A row with only prodid and initchar set is enough to save and read back.
            DataRow adminRow = adminRows.NewRow();
            adminRow["prodid"] = product;
            adminRow["initchar"] = 75m;
            adminRows.Rows.Add(adminRow);
            Assert.True(admin.SaveData(adminRows));
            Assert.Equal(75m, admin.GetData(filter).Rows[0]["initchar"]);

            PremiumAllocationChargesBLMI allocation = new PremiumAllocationChargesBLMI(Db.Lib);
            DataTable allocationRows = allocation.GetData(filter);
            DataRow allocationRow = allocationRows.NewRow();
            allocationRow["prodid"] = product;
            allocationRow["allochar"] = 4m;
            allocationRows.Rows.Add(allocationRow);
            Assert.True(allocation.SaveData(allocationRows));
            // The second save edits the reloaded row, and Rows[0] is expected to read 3
            // afterwards.
            allocationRows = allocation.GetData(filter);
            allocationRows.Rows[0]["allochar"] = 3m;
            Assert.True(allocation.SaveData(allocationRows));
            Assert.Equal(3m, allocation.GetData(filter).Rows[0]["allochar"]);
        }

        [Fact]
        public void PolicyAlterationAndFollowUpDatesAreStored()
        {
            int policy = Db.Insert("policy", "polinumb", "POL-1", "premium", 10000m, "fupdate", new DateTime(2026, 9, 1));
            PolicyAlterationBLMI alteration = new PolicyAlterationBLMI(Db.Lib);
            DataSet schedule = new DataSet();
            // The DataSet holds the policy table as GetData returns it, named PolicyData, plus a
            // PremiumScheduleData table built by hand.
            schedule.Tables.Add(alteration.GetData(Db.Parameters("PoliID", policy)));
            schedule.Tables["PolicyData"].Rows[0]["premium"] = 12000m;
            DataTable due = schedule.Tables.Add("PremiumScheduleData");
            due.Columns.Add("poliid", typeof(int));
            due.Columns.Add("duedate", typeof(DateTime));
            due.Columns.Add("premium", typeof(decimal));
            due.Rows.Add(policy, new DateTime(2027, 9, 1), 12000m);
            // Both the raised premium on the policy and the new schedule row's premium are
            // expected stored as 12000.
            Assert.True(alteration.SaveData(schedule));
            Assert.Equal(12000m, Db.Execute("SELECT premium FROM policy WHERE poliid = @p0", policy));
            Assert.Equal(12000m, Db.Execute("SELECT premium FROM premiumschedule WHERE poliid = @p0", policy));

            PolicyFUPDateBatchUpdateBLMI followUp = new PolicyFUPDateBatchUpdateBLMI(Db.Lib);
            // The policy's follow-up date of 1 September lies in the 1-30 September window, so it
            // is among the rows returned.
            DataTable dueNow = followUp.GetDetailData(Report("FromDate", new DateTime(2026, 9, 1), "ToDate", new DateTime(2026, 9, 30))).Tables[0];
            dueNow.Select("poliid = " + policy).Single()["fupdate"] = new DateTime(2026, 10, 15);
            Assert.True(followUp.SaveData(dueNow));
            Assert.Equal(new DateTime(2026, 10, 15), followUp.GetData(Db.Parameters("PoliID", policy)).Rows[0]["fupdate"]);
        }

        [Fact]
        public void FundPerformanceIsStoredAndReportedBesideComputedAndBenchmarkReturns()
        {
            int fundId = Db.Fund("Performance Fund");
            int bench = Db.Insert("benchmark", "benchname", "Index 50");
            Db.Execute("UPDATE fund SET benchid = @p0 WHERE fundid = @p1", bench, fundId);
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 5, 29), "nav", 20m);
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 6, 30), "nav", 21m);
            Db.Insert("benchmarkvalue", "benchid", bench, "valuedate", new DateTime(2026, 5, 29), "value", 1000m);
            Db.Insert("benchmarkvalue", "benchid", bench, "valuedate", new DateTime(2026, 6, 30), "value", 1030m);
            DataTable stored = new DataTable();
            stored.Columns.Add("fundid", typeof(int));
            stored.Columns.Add("perfdate", typeof(DateTime));
            stored.Columns.Add("months", typeof(int));
            stored.Columns.Add("returnperc", typeof(decimal));
            stored.Rows.Add(fundId, new DateTime(2026, 6, 30), 12, 41.2m);
            Assert.True(new UpdateFundPerformanceBLMI(Db.Lib).SaveData(stored));
            // Saving the same fund, date and period again corrects the figure; a new period is added.
            stored.Clear();
            // Same fund, date and 12 months as before, so 14.2 replaces 41.2; the 36-month row is
            // new, leaving 2 rows, and COUNT comes back as a long, hence 2L.
            stored.Rows.Add(fundId, new DateTime(2026, 6, 30), 12, 14.2m);
            stored.Rows.Add(fundId, new DateTime(2026, 6, 30), 36, 30m);
            Assert.True(new UpdateFundPerformanceBLMI(Db.Lib).SaveData(stored));
            Assert.Equal(2L, Db.Execute("SELECT COUNT(*) FROM fundperformance WHERE fundid = @p0", fundId));
            var parameters = Report("FundIDs", fundId.ToString(), "AsOnDate", new DateTime(2026, 6, 30), "Periods", "1");

            FundPerformanceDetailBLMI performance = new FundPerformanceDetailBLMI(Db.Lib);
            // The stored-figure report returns the corrected 14.2 for the 12-month row.
            Assert.Equal(14.2m, performance.ProcessData(parameters).Tables[0].Select("Months = 12").Single()["Return"]);
            // Return is the percentage change between the NAVs: (21 - 20) / 20 x 100 = 5.
            DataRow computed = performance.ProcessData(parameters, "GetReturnsFromNAV").Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(5m, computed["Return"]);       // 20 to 21 over the month

            // The benchmark return follows the same rule, 1000 to 1030 giving 3, set beside the
            // fund's 5 and the benchmark name.
            DataRow beside = new FundBenchmarkDetailBLMI(Db.Lib).ProcessData(parameters, "GetFundBenchmarkDetail").Tables[0].Rows[0];
            Assert.Equal(new object[] { "Index 50", 5m, 3m }, new[] { beside["BenchName"], beside["Return"], beside["BenchmarkReturn"] });
        }

        [Fact]
        public void TopCustomersAndBulkEmailComeFromHoldings()
        {
            int fundId = Db.Fund("Top Customer Fund");
            // Holdings are valued at the 1 July NAV of 10: Asha 3000, Chitra 2000, Bala 1000.
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 7, 1), "nav", 10m);
            foreach (var (name, units) in new[] { ("Asha", 300m), ("Bala", 100m), ("Chitra", 200m) })
            {
                int folio = Db.Insert("folio", "folinumb", "TOP-" + name, "investorname", "Top " + name, "email", name.ToLower() + "@example.com");
                Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", 1, "trandate", new DateTime(2026, 6, 1), "units", units);
            }

            // TopN 2 keeps the two largest, in descending order, leaving Bala out.
            DataTable top = new TopCustomersBLMI(Db.Lib).GetDetailData(Report("TopN", 2, "AsOnDate", new DateTime(2026, 7, 1)));
            Assert.Equal(new[] { "Top Asha", "Top Chitra" }, top.Rows.Cast<DataRow>().Select(r => (string)r["Customer"]).Take(2));
            Assert.Equal(2, top.Rows.Count);

            // Every folio holding the fund is listed, so all three come back.
            DataTable mail = new BulkEmailBLMI(Db.Lib).GetDetailData(Report("FundID", fundId));
            Assert.Equal(3, mail.Rows.Count);
        }

        [Theory]
        [InlineData(true, 4)]
        [InlineData(false, 2)]
        public void NAVComparisonPivotsFundsAndDropsWeekendsAndHolidaysUnlessIncluded(bool includeHolidays, int rows)
        {
            int first = Db.Fund("Compare One");
            int second = Db.Fund("Compare Two");
            // Clearing any 8 September holiday left by the other theory case leaves exactly one
            // holiday row for that date.
            Db.Execute("DELETE FROM holiday WHERE holidate = @p0", new DateTime(2026, 9, 8));
            Db.Insert("holiday", "holidate", new DateTime(2026, 9, 8));
            // Friday 4th, Saturday 5th, Monday 7th, Tuesday 8th (a holiday).
            foreach (int day in new[] { 4, 5, 7, 8 })
            {
                // The first fund's NAV is 10 plus the day and the second's 20 plus the day; the
                // second fund has no NAV on Monday 7th.
                Db.Insert("nav", "fundid", first, "navdate", new DateTime(2026, 9, day), "nav", 10m + day);
                if (day != 7)
                {
                    Db.Insert("nav", "fundid", second, "navdate", new DateTime(2026, 9, day), "nav", 20m + day);
                }
            }

            DataTable pivot = new NAVComparisonBLMI(Db.Lib).GetDetailData(Db.Parameters("FundIDs", first + "," + second,
                "FromDate", new DateTime(2026, 9, 1), "ToDate", new DateTime(2026, 9, 30), "INCLUDEHOLIDAY", includeHolidays)).Tables["NAVComparisonData"];

            // Including holidays keeps all four dates; otherwise Saturday 5th and the 8th holiday
            // drop out, leaving Friday 4th and Monday 7th.
            Assert.Equal(rows, pivot.Rows.Count);
            // Dates come back as dd/MMM/yyyy text, and each fund is a column named after the fund,
            // holding doubles.
            DataRow monday = pivot.Select("NAVDate = '07/Sep/2026'").Single();
            Assert.Equal(17d, monday["Compare One"]);
            // A date where only one fund has a NAV still appears, with DBNull for the missing
            // fund.
            Assert.Equal(DBNull.Value, monday["Compare Two"]);
            // Friday 4th is the first row in both cases: 20 + 4 = 24.
            Assert.Equal(24d, pivot.Rows[0]["Compare Two"]);
        }
    }
}
