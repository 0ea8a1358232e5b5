/*
 * Covers master-data screens: holidays by year, NAV entry, NAV history, graph and calendar,
 * letterheads and forms. Where both a BL and a BLMI class exist, the tests run the same checks on
 * each and expect the same results. FundWithNAVs builds a fund with May 2031 NAVs worth 20 plus
 * the day, inserted in the order given so that any sorting by date shows in the results.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Xunit;

namespace Bralerio.AppServices.Tests
{
    [Collection("db")]
    public class MasterDataTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void HolidaysAreAddedChangedDeletedAndReadByYear(bool mi)
        {
            // Holidays are read by whole year and other tests add their own, so all are cleared
            // first.
            Db.Execute("DELETE FROM holiday");
            // The theory flag picks one class for both delegates, and GetData is given the year
            // below both as an int and as a string.
            Func<object, DataTable> get = mi ? new HolidayBLMI(Db.Lib).GetData : new HolidayBL(Db.Lib).GetData;
            Func<DataTable, bool> save = mi ? new HolidayBLMI(Db.Lib).SaveData : new HolidayBL(Db.Lib).SaveData;

            DataTable holidays = get(2031);
            // Rows are a null id, the date, the name and a null last column; the 2032 row checks
            // that reading 2031 leaves it out.
            holidays.Rows.Add(DBNull.Value, new DateTime(2031, 1, 26), "Republic Day", DBNull.Value);
            holidays.Rows.Add(DBNull.Value, new DateTime(2031, 8, 15), "Independence Day", DBNull.Value);
            holidays.Rows.Add(DBNull.Value, new DateTime(2032, 1, 26), "Republic Day", DBNull.Value);
            Assert.True(save(holidays));

            holidays = get("2031");
            // The year filter returns the two 2031 holidays in date order.
            Assert.Equal(new[] { "Republic Day", "Independence Day" }, holidays.Rows.Cast<DataRow>().Select(r => (string)r["HoliName"]));
            holidays.Rows[0]["HoliName"] = "Republic Day (changed)";
            // One edit and one delete go through the same save; the 2032 holiday must stay.
            holidays.Rows[1].Delete();
            Assert.True(save(holidays));

            holidays = get(2031);
            Assert.Single(holidays.Rows);
            Assert.Equal("Republic Day (changed)", holidays.Rows[0]["HoliName"]);
            Assert.Single(get(2032).Rows);
        }

        [Fact]
        public void NAVEntryStoresRowsAndUpdatesAChangedOne()
        {
            int fundId = Db.Fund("NAV Entry Fund");
            DataTable navs = new DataTable();
            navs.Columns.Add("FundID", typeof(int));
            navs.Columns.Add("NAVDate", typeof(DateTime));
            navs.Columns.Add("NAV", typeof(decimal));
            navs.Rows.Add(fundId, new DateTime(2031, 3, 2), 10.5m);
            navs.Rows.Add(fundId, new DateTime(2031, 3, 3), 10.75m);
            NAVEntryBL bl = new NAVEntryBL(Db.Lib);
            Assert.True(bl.SaveData(navs));

            // AcceptChanges marks both rows unchanged, so the next save sees only row 1 as
            // modified; the stored 10.5 and 11 confirm it was updated in place, not added again.
            navs.AcceptChanges();
            navs.Rows[1]["NAV"] = 11m;
            Assert.True(bl.SaveData(navs));

            DataTable stored = Db.Query("SELECT nav FROM nav WHERE fundid = @p0 ORDER BY navdate", fundId);
            Assert.Equal(new[] { 10.5m, 11m }, stored.Rows.Cast<DataRow>().Select(r => (decimal)r["nav"]));
        }

        private static int FundWithNAVs(string name, params int[] days)
        {
            int fundId = Db.Fund(name);
            foreach (int day in days)
            {
                Db.Execute("INSERT INTO nav (fundid, navdate, nav) VALUES (@p0, @p1, @p2)", fundId, new DateTime(2031, 5, day), 20m + day);
            }
            return fundId;
        }

        [Fact]
        public void NAVHistoryReturnsTheFundsNAVsInThePeriodByDate()
        {
            // Days 9, 2, 5, 20 in that order; the 2-9 May window keeps 2, 5 and 9 sorted by date
            // (22, 25, 29), drops the 20th and ignores the other fund's 5 May NAV.
            int fundId = FundWithNAVs("History Fund", 9, 2, 5, 20);
            int otherFund = FundWithNAVs("Other History Fund", 5);
            var filter = Db.Parameters("FundID", fundId, "FromDate", new DateTime(2031, 5, 2), "ToDate", new DateTime(2031, 5, 9));

            foreach (DataSet history in new[] { new NAVHistoryBL(Db.Lib).GetDetailData(filter), new NAVHistoryBLMI(Db.Lib).GetDetailData(filter) })
            {
                Assert.Equal(new[] { 22m, 25m, 29m }, history.Tables[0].Rows.Cast<DataRow>().Select(r => (decimal)r["NAV"]));
            }
        }

        [Fact]
        public void NAVGraphReturnsTheSeriesByDate()
        {
            int fundId = FundWithNAVs("Graph Fund", 12, 10, 11);
            DataTable series = new NAVGraphBL(Db.Lib).GetData(
                Db.Parameters("FundID", fundId, "FromDate", new DateTime(2031, 5, 1), "ToDate", new DateTime(2031, 5, 31)));
            // Inserted as 12, 10, 11, the series comes back ordered 10, 11, 12.
            Assert.Equal(new[] { 10, 11, 12 }, series.Rows.Cast<DataRow>().Select(r => ((DateTime)r["NAVDate"]).Day));
        }

        [Fact]
        public void NAVCalendarReturnsNAVDaysAndThePeriodsHolidays()
        {
            int fundId = FundWithNAVs("Calendar Fund", 4, 6);
            // 5 May lies inside the May period, between the two NAV days; the July holiday is
            // outside it and must be left out.
            Db.Execute("INSERT INTO holiday (holidate, holiname) VALUES (@p0, 'Calendar holiday')", new DateTime(2031, 5, 5));
            Db.Execute("INSERT INTO holiday (holidate, holiname) VALUES (@p0, 'Outside the period')", new DateTime(2031, 7, 5));
            var filter = Db.Parameters("FundID", fundId, "FromDate", new DateTime(2031, 5, 1), "ToDate", new DateTime(2031, 5, 31));

            // GetData returns the two NAV days only.
            Assert.Equal(2, new NAVCalendarBL(Db.Lib).GetData(filter).Rows.Count);
            foreach (DataSet calendar in new[] { new NAVCalendarBL(Db.Lib).GetDetailData(filter), new NAVCalendarBLMI(Db.Lib).GetDetailData(filter) })
            {
                Assert.Equal(2, calendar.Tables["NAVCalendarData"].Rows.Count);
                Assert.Equal("Calendar holiday", Assert.Single(calendar.Tables["HolidayData"].Rows.Cast<DataRow>())["HoliName"]);
            }
            Assert.Equal(2, new NAVCalendarBLMI(Db.Lib).GetData(filter).Rows.Count);
        }

        [Fact]
        public void LetterHeadsAreSavedAndFoundByTheFilter()
        {
            LetterHeadBL bl = new LetterHeadBL(Db.Lib);
            // A filter matching nothing still yields the table's columns, so new rows can be
            // added: a null id, the name, the address and two contact fields.
            DataTable letterHeads = bl.GetData("no such letterhead");
            Assert.Empty(letterHeads.Rows);
            letterHeads.Rows.Add(DBNull.Value, "Head Office", "1 Main Road", "555-0100", "ho@example.com");
            letterHeads.Rows.Add(DBNull.Value, "Branch Office", "2 Side Road", "555-0101", "bo@example.com");
            Assert.True(bl.SaveData(letterHeads));

            // "Head" matches Head Office only, whose Address is then checked.
            DataRow found = Assert.Single(bl.GetData("Head").Rows.Cast<DataRow>());
            Assert.Equal("1 Main Road", found["Address"]);
        }

        [Fact]
        public void FormsMatchingTheFilterComeBack()
        {
            Db.Execute("INSERT INTO forms (formname, formpath) VALUES ('KYC Form', '/forms/kyc.pdf'), ('SIP Mandate', '/forms/sip.pdf')");
            // "kyc" picks out the KYC Form row and not the SIP Mandate row.
            DataTable forms = new MFFormsBL(Db.Lib).GetData("kyc");
            Assert.Equal("/forms/kyc.pdf", Assert.Single(forms.Rows.Cast<DataRow>())["FormPath"]);
        }
    }
}
