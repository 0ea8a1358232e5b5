/*
 * Checks the MF transaction classes against the shared database. SIP and STP posting find due
 * instalments, move them past holidays and weekends to a priced day, price them and save them. The
 * reversal, reconciliation, browser, transfer, duplicate, log, folio and fund classes are read and
 * written back the same way. Each test inserts its own folios, funds, NAVs and masters through the
 * Db helpers and passes filters built by Db.Parameters. The usual pattern is GetDetailData, then
 * edits or new rows in the returned tables, then SaveData with those tables and a fresh read of
 * what was stored. In the posted rows, SIP instalments carry type 6, and an STP writes an 8 out of
 * the source fund and a 7 into the target.
 */
using System;
using System.Data;
using System.Linq;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Bralerio.Shared;
using Xunit;

namespace Bralerio.AppServices.Tests
{
    /// <summary>
    /// Shares the "db" collection with ServiceDeskTests, so the two classes never run at the same
    /// time against the database.
    /// </summary>
    [Collection("db")]
    public class TransactionTests
    {
        /// <summary>
        /// Inserts a bare folio with an optional email and returns its id.
        /// </summary>
        private static int Folio(string number, string email = null)
        {
            return Db.Insert("folio", "folinumb", number, "email", email);
        }

        /// <summary>
        /// Units are amount / 10, as if bought at a NAV of 10: 100 gives 10 units and 1000 gives
        /// 100.
        /// </summary>
        private static int Transaction(int folio, int fundId, DateTime date, decimal amount, int tranType = 1)
        {
            return Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", tranType, "trandate", date, "amount", amount, "units", amount / 10);
        }

        private static DataTable Posted(string key, int id)
        {
            return Db.Query("SELECT fundid, trantypeid, duedate, trandate, amount, nav, units FROM mftransaction WHERE " + key
                + " = @p0 ORDER BY duedate, trantypeid DESC", id);
        }

        [Fact]
        public void SIPPostingGivesEachDueInstalmentPastHolidaysPricedAndSavesThem()
        {
            int fundId = Db.Fund("SIP Fund");
            int folio = Folio("SIP-1");
            // Instalments fall on the 10th of each month from the start date. The already-posted
            // March row marks that month as done, so the March-to-May window yields only April and
            // May.
            int sip = Db.Insert("sipmaster", "foliid", folio, "fundid", fundId, "amount", 1000m, "instday", 10, "startdate", new DateTime(2026, 1, 1));
            Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", 6, "trandate", new DateTime(2026, 3, 10),
                "duedate", new DateTime(2026, 3, 10), "sipid", sip, "amount", 1000m);
            Db.Insert("holiday", "holidate", new DateTime(2026, 4, 10), "fundid", fundId);     // a Friday
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 4, 13), "nav", 20m);
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 5, 11), "nav", 25m);
            // GetDetailData reports progress through the task passed in the parameters. The
            // asserts check that it counted some work and finished all of it.
            ProgressTask progress = new ProgressTask();
            var filter = Db.Parameters("FromDate", new DateTime(2026, 3, 1), "EndDate", new DateTime(2026, 5, 31), "ProgressTask", progress);
            SIPTransactionPostingBL bl = new SIPTransactionPostingBL(Db.Lib);

            DataSet due = bl.GetDetailData(filter);
            Assert.True(progress.Total > 0);
            Assert.Equal(progress.Total, progress.Done);
            Assert.True(bl.SaveData(due));

            DataTable posted = Posted("sipid", sip);
            // Three rows: the pre-existing March instalment plus the two posted here.
            Assert.Equal(3, posted.Rows.Count);
            // 10 April is a holiday: Monday the 13th; 10 May is a Sunday: Monday the 11th.
            Assert.Equal(new object[] { fundId, 6, new DateTime(2026, 4, 10), new DateTime(2026, 4, 13), 1000m, 20m, 50m }, posted.Rows[1].ItemArray);
            // Units are the amount over the NAV of the trade day, 1000 / 20 = 50 in April and 1000
            // / 25 = 40 in May, while the due date stays on the 10th.
            Assert.Equal(new object[] { fundId, 6, new DateTime(2026, 5, 10), new DateTime(2026, 5, 11), 1000m, 25m, 40m }, posted.Rows[2].ItemArray);
            // A second run over the same window finds nothing due for this SIP, so saved
            // instalments are not offered again.
            Assert.DoesNotContain(bl.GetDetailData(filter).Tables[0].Rows.Cast<DataRow>(), r => (int)r["SIPID"] == sip);
        }

        [Fact]
        public void STPPostingTransfersOutOfTheSourceIntoTheTargetFund()
        {
            int source = Db.Fund("STP Source Fund");
            int target = Db.Fund("STP Target Fund");
            // The master has one instalment, on the 15th inside the June window, and both funds
            // are priced that day.
            int stp = Db.Insert("stpmaster", "foliid", Folio("STP-1"), "fromfundid", source, "tofundid", target, "amount", 500m,
                "instday", 15, "startdate", new DateTime(2026, 6, 1), "enddate", new DateTime(2026, 6, 30));
            Db.Insert("nav", "fundid", source, "navdate", new DateTime(2026, 6, 15), "nav", 10m);
            Db.Insert("nav", "fundid", target, "navdate", new DateTime(2026, 6, 15), "nav", 25m);
            STPTransactionPostingBL bl = new STPTransactionPostingBL(Db.Lib);

            DataSet due = bl.GetDetailData(Db.Parameters("FromDate", new DateTime(2026, 6, 1), "EndDate", new DateTime(2026, 7, 31), "ProgressTask", new ProgressTask()));
            Assert.True(bl.SaveData(due));

            DataTable posted = Posted("stpid", stp);
            // The source leg is type 8 at NAV 10, so 500 / 10 = 50 units go out. The target leg is
            // type 7 at NAV 25, so 500 / 25 = 20 units come in. Both legs trade on the due date.
            Assert.Equal(new object[] { source, 8, new DateTime(2026, 6, 15), new DateTime(2026, 6, 15), 500m, 10m, 50m }, posted.Rows[0].ItemArray);
            Assert.Equal(new object[] { target, 7, new DateTime(2026, 6, 15), new DateTime(2026, 6, 15), 500m, 25m, 20m }, posted.Rows[1].ItemArray);
        }

        /// <summary>
        /// Guards against a DataSet with no tables, returning an empty array instead of failing on
        /// Tables[0].
        /// </summary>
        private static DataRow[] Due(DataSet due, string key, int id)
        {
            return due.Tables.Count == 0 ? new DataRow[0] : due.Tables[0].Select(key + " = " + id);
        }

        [Fact]
        public void SIPInstalmentWithoutANAVOnItsDayStaysDueUntilTheNAVIsEntered()
        {
            int fundId = Db.Fund("SIP No NAV Fund");
            int sip = Db.Insert("sipmaster", "foliid", Folio("SIP-6"), "fundid", fundId, "amount", 1000m, "instday", 7,
                "startdate", new DateTime(2027, 1, 1), "enddate", new DateTime(2027, 1, 31));
            // The only NAV is for the 8th, the day after the instalment day.
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2027, 1, 8), "nav", 10m);
            var filter = Db.Parameters("FromDate", new DateTime(2027, 1, 1), "EndDate", new DateTime(2027, 1, 31), "ProgressTask", new ProgressTask());
            SIPTransactionPostingBL bl = new SIPTransactionPostingBL(Db.Lib);

            // The instalment is not shifted to the next priced day; without a NAV on the 7th it is
            // not offered at all.
            Assert.Empty(Due(bl.GetDetailData(filter), "SIPID", sip));
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2027, 1, 7), "nav", 20m);
            // Once the 7th is priced at 20, the instalment is due with 1000 / 20 = 50 units.
            Assert.Equal(50m, Due(bl.GetDetailData(filter), "SIPID", sip).Single()["Units"]);
        }

        [Fact]
        public void STPLegsShareTheFirstDayOpenForBothFundsAndWaitForBothNAVs()
        {
            int source = Db.Fund("STP Holiday Source");
            int target = Db.Fund("STP Holiday Target");
            int stp = Db.Insert("stpmaster", "foliid", Folio("STP-2"), "fromfundid", source, "tofundid", target, "amount", 500m,
                "instday", 15, "startdate", new DateTime(2027, 2, 1), "enddate", new DateTime(2027, 3, 31));
            // The source is closed on the 15th while the target is open, and both funds have NAVs
            // on the 15th and the 16th.
            Db.Insert("holiday", "holidate", new DateTime(2027, 2, 15), "fundid", source);      // a Monday
            foreach (int fund in new[] { source, target })
            {
                Db.Insert("nav", "fundid", fund, "navdate", new DateTime(2027, 2, 15), "nav", 10m);
                Db.Insert("nav", "fundid", fund, "navdate", new DateTime(2027, 2, 16), "nav", 10m);
            }
            // March has a source NAV but none for the target, so that instalment is held back for
            // both legs.
            Db.Insert("nav", "fundid", source, "navdate", new DateTime(2027, 3, 15), "nav", 10m);     // none for the target

            DataRow[] due = Due(new STPTransactionPostingBL(Db.Lib).GetDetailData(Db.Parameters("FromDate", new DateTime(2027, 2, 1),
                "EndDate", new DateTime(2027, 3, 31), "ProgressTask", new ProgressTask())), "STPID", stp);

            // Only February's pair comes back, with the source leg 8 before the target leg 7.
            Assert.Equal(new[] { 8, 7 }, due.Select(r => (int)r["TranTypeID"]));
            // Both legs move to the 16th, the first day open for both funds, even though the
            // target alone could have traded on the 15th.
            Assert.All(due, r => Assert.Equal(new DateTime(2027, 2, 16), r["TranDate"]));
        }

        [Fact]
        public void AReversedTransactionIsNeitherHeldNorAPostedInstalment()
        {
            int fundId = Db.Fund("Reversal Fund");
            int folio = Folio("REV-1");
            int sip = Db.Insert("sipmaster", "foliid", folio, "fundid", fundId, "amount", 100m, "instday", 5,
                "startdate", new DateTime(2026, 10, 1), "enddate", new DateTime(2026, 10, 31));
            // A purchase of 1000 at the implied NAV of 10 gives 100 units held before the SIP
            // month.
            Transaction(folio, fundId, new DateTime(2026, 9, 1), 1000m);
            // The October instalment is already posted with 10 units and is reversed below.
            int instalment = Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", 6, "trandate", new DateTime(2026, 10, 5),
                "duedate", new DateTime(2026, 10, 5), "sipid", sip, "amount", 100m, "units", 10m);
            Db.Insert("nav", "fundid", fundId, "navdate", new DateTime(2026, 10, 5), "nav", 10m);
            ReversalTransactionsBL reversals = new ReversalTransactionsBL(Db.Lib);
            // The "ReversalData" table from the folio's detail data serves as the grid. A new row
            // holds a DBNull id, the reversed transaction's id, the reversal date and a reason.
            DataTable reversal = reversals.GetDetailData(Db.Parameters("FoliID", folio)).Tables["ReversalData"];
            reversal.Rows.Add(DBNull.Value, instalment, new DateTime(2026, 10, 9), "Cheque bounced");
            Assert.True(reversals.SaveData(reversal));

            var october = Db.Parameters("FoliID", folio, "FromDate", new DateTime(2026, 10, 1), "ToDate", new DateTime(2026, 10, 31),
                "EndDate", new DateTime(2026, 10, 31), "ProgressTask", new ProgressTask());
            // Reconciliation now shows October's instalment as not posted, and SIP posting offers
            // it again. FIFO holdings at month end sum to only the purchase's 100 units, leaving
            // out the reversed 10.
            Assert.False((bool)new ReconcileSIPBL(Db.Lib).GetDetailData(october).Tables[0].Rows.Cast<DataRow>().Single()["Posted"]);
            Assert.Single(Due(new SIPTransactionPostingBL(Db.Lib).GetDetailData(october), "SIPID", sip));
            Assert.Equal(100m, new CommonLibBL(Db.Lib).CalculateFIFO(folio, fundId, new DateTime(2026, 10, 31), 0, 0).Compute("SUM(Units)", ""));
        }

        [Fact]
        public void SIPBrowserAndReconciliationSetInstalmentsDueAgainstThosePosted()
        {
            int fundId = Db.Fund("Reconcile Fund");
            int folio = Folio("REC-1");
            // The instalment day is 31. In February the due date falls back to the 28th, the last
            // day of that month.
            int sip = Db.Insert("sipmaster", "foliid", folio, "fundid", fundId, "amount", 300m, "instday", 31, "startdate", new DateTime(2026, 1, 1));
            // This instalment trades in March but is due in February, so reconciliation has to
            // match on the due date.
            int tranId = Db.Insert("mftransaction", "foliid", folio, "fundid", fundId, "trantypeid", 6, "trandate", new DateTime(2026, 3, 2),
                "duedate", new DateTime(2026, 2, 28), "sipid", sip, "amount", 300m);
            var filter = Db.Parameters("FoliID", folio, "FromDate", new DateTime(2026, 1, 1), "ToDate", new DateTime(2026, 3, 31));

            DataSet browsed = new SIPBrowserBL(Db.Lib).GetDetailData(filter);
            // The browser returns the master and its transactions as separately named tables for
            // the folio and window.
            Assert.Equal(sip, browsed.Tables["SIPMasterData"].Rows.Cast<DataRow>().Single()["sipid"]);
            Assert.Equal(tranId, browsed.Tables["SIPTransactionData"].Rows.Cast<DataRow>().Single()["tranid"]);

            DataTable reconciled = new ReconcileSIPBL(Db.Lib).GetDetailData(filter).Tables[0];
            Assert.Equal(new[] { new DateTime(2026, 1, 31), new DateTime(2026, 2, 28), new DateTime(2026, 3, 31) },
                reconciled.Rows.Cast<DataRow>().Select(r => (DateTime)r["DueDate"]));
            // Only the February instalment counts as posted; its March trade date does not mark
            // March as posted.
            Assert.Equal(new[] { false, true, false }, reconciled.Rows.Cast<DataRow>().Select(r => (bool)r["Posted"]));
        }

        [Fact]
        public void TransactionsBrowserTransferAndReversalWriteBack()
        {
            int fundId = Db.Fund("Browser Fund");
            int folio = Folio("BR-1");
            int newFolio = Folio("BR-2");
            int tranId = Transaction(folio, fundId, new DateTime(2026, 2, 2), 100m);
            var filter = Db.Parameters("FoliID", folio);

            TransactionsBrowserBL browser = new TransactionsBrowserBL(Db.Lib);
            DataSet browsed = browser.GetDetailData(filter);
            // Editing a cell in the returned table and saving writes the change back, as the fresh
            // read shows.
            browsed.Tables["TransactionData"].Rows[0]["amount"] = 150m;
            Assert.True(browser.SaveData(browsed));
            Assert.Equal(150m, browser.GetDetailData(filter).Tables[0].Rows[0]["amount"]);

            ReversalTransactionsBL reversals = new ReversalTransactionsBL(Db.Lib);
            DataSet reversal = reversals.GetDetailData(filter);
            // The row layout is the same as in the reversal test: DBNull id, transaction id, date
            // and reason.
            reversal.Tables["ReversalData"].Rows.Add(DBNull.Value, tranId, new DateTime(2026, 2, 9), "Cheque bounced");
            Assert.True(reversals.SaveData(reversal.Tables["ReversalData"]));
            Assert.Equal("Cheque bounced", reversals.GetDetailData(filter).Tables["ReversalData"].Rows[0]["reason"]);

            TransactionTransferBL transfer = new TransactionTransferBL(Db.Lib);
            DataTable moved = transfer.GetDetailData(filter).Tables[0];
            // Moving the transaction to another folio empties the old folio's transfer list and
            // lists the same tranid under the new folio.
            moved.Rows[0]["foliid"] = newFolio;
            Assert.True(transfer.SaveData(moved));
            Assert.Empty(transfer.GetDetailData(filter).Tables[0].Rows);
            Assert.Equal(tranId, transfer.GetDetailData(Db.Parameters("FoliID", newFolio)).Tables[0].Rows[0]["tranid"]);
        }

        [Fact]
        public void DuplicateTransactionsAreListedAndTheDeletedOneRemoved()
        {
            int fundId = Db.Fund("Duplicate Fund");
            int folio = Folio("DUP-1");
            DateTime date = new DateTime(2026, 2, 2);
            // Two identical 100 rows and one 200 row share the same day, fund and type; only the
            // 100 pair forms a duplicate group.
            Transaction(folio, fundId, date, 100m);
            int copy = Transaction(folio, fundId, date, 100m);
            Transaction(folio, fundId, date, 200m);
            DuplicateTransactionsBL bl = new DuplicateTransactionsBL(Db.Lib);

            DataRow group = bl.GetData(Db.Parameters("FoliID", folio)).Rows.Cast<DataRow>().Single();
            Assert.Equal(100m, group["Amount"]);
            // The count comes back as a long, so the assert compares against 2L.
            Assert.Equal(2L, group["Count"]);
            var groupFilter = Db.Parameters("FoliID", folio, "FundID", fundId, "TranDate", date, "TranTypeID", 1, "Amount", 100m);
            // The group key (folio, fund, date, type, amount) selects the member rows. Deleting
            // one DataRow marks it deleted, and SaveData removes it from the database.
            DataSet rows = bl.GetDetailData(groupFilter);
            rows.Tables[0].Select("tranid = " + copy).Single().Delete();
            Assert.True(bl.SaveData(rows));

            Assert.Single(bl.GetDetailData(groupFilter).Tables[0].Rows);
            // With one row left, the group no longer counts as a duplicate and is not listed.
            Assert.Empty(bl.GetData(Db.Parameters("FoliID", folio)).Rows);
        }

        [Fact]
        public void PendingLogsAreResolvedAndTheImportLogFiltered()
        {
            int folio = Folio("LOG-1");
            Db.Insert("autotranpendinglog", "foliid", folio, "reason", "No NAV");
            AutoTransactionPendingLogBL autoLog = new AutoTransactionPendingLogBL(Db.Lib);
            DataTable pending = autoLog.GetDetailData(Db.Parameters("FoliID", folio)).Tables[0];
            // Setting resolved in the returned grid and saving writes it back, so the unresolved
            // filter then finds nothing.
            pending.Rows[0]["resolved"] = true;
            Assert.True(autoLog.SaveData(pending));
            Assert.Empty(autoLog.GetData(Db.Parameters("FoliID", folio, "Resolved", false)).Rows);

            Db.Insert("pendingimportlog", "impotype", "CAMS-T", "reason", "Unknown folio");
            PendingImportLogBL importLog = new PendingImportLogBL(Db.Lib);
            // For the import log, GetData returns the editable table and GetDetailData a DataSet
            // filtered the same way.
            DataTable imports = importLog.GetData(Db.Parameters("ImpoType", "CAMS-T"));
            imports.Rows[0]["resolved"] = true;
            Assert.True(importLog.SaveData(imports));
            Assert.Empty(importLog.GetDetailData(Db.Parameters("ImpoType", "CAMS-T", "Resolved", false)).Tables[0].Rows);

            Db.Insert("importlog", "impotype", "NAV", "dbname", "vmgold", "filename", "nav.txt");
            Db.Insert("importlog", "impotype", "NAV", "dbname", "other", "filename", "other.txt");
            Db.Insert("importlog", "impotype", "TRXN", "dbname", "vmgold", "filename", "trxn.txt");
            // Filtering uses both import type and database name; of the three rows, only one
            // matches both.
            Assert.Equal("nav.txt", new ImportLogBL(Db.Lib).GetImportLogData("NAV", "vmgold").Rows.Cast<DataRow>().Single()["filename"]);
        }

        [Fact]
        public void FolioKYCTransferAndGoalsAreSaved()
        {
            int folio = Folio("KYC-1");
            int channel = Db.Insert("salechannel", "channame", "Transfer Channel");
            var filter = Db.Parameters("FoliID", folio);

            FolioKYCBL kyc = new FolioKYCBL(Db.Lib);
            DataTable kycRows = kyc.GetDetailData(filter).Tables[0];
            // A new KYC row holds a DBNull id, the folio, an identifier, a status and a date.
            kycRows.Rows.Add(DBNull.Value, folio, "ABCDE1234F", "Verified", new DateTime(2026, 1, 1));
            Assert.True(kyc.SaveData(kycRows));
            Assert.Equal("Verified", kyc.GetDetailData(filter).Tables[0].Rows[0]["kycstatus"]);

            FolioTransferBL transfer = new FolioTransferBL(Db.Lib);
            DataTable folios = transfer.GetData(filter);
            // The channel was just inserted, so filtering by it finds only this folio.
            folios.Rows[0]["salechanid"] = channel;
            Assert.True(transfer.SaveData(folios));
            Assert.Equal(channel, transfer.GetData(Db.Parameters("SaleChanID", channel)).Rows.Cast<DataRow>().Single()["salechanid"]);

            FolioGoalMappingBL goals = new FolioGoalMappingBL(Db.Lib);
            DataTable goalRows = goals.GetData(filter);
            goalRows.Rows.Add(DBNull.Value, folio, "Retirement", 5000000m, new DateTime(2045, 1, 1));
            goalRows.Rows.Add(DBNull.Value, folio, "Education", 1000000m, new DateTime(2035, 1, 1));
            Assert.True(goals.SaveData(goalRows));
            // A second save of the same grid writes only what changed since the first.
            goalRows.Rows[1]["targetamount"] = 1200000m;
            Assert.True(goals.SaveData(goalRows));
            DataTable saved = goals.GetDetailData(filter).Tables[0];
            Assert.Equal(new[] { 5000000m, 1200000m }, saved.Rows.Cast<DataRow>().Select(r => (decimal)r["targetamount"]));
            // The first save gave the grid rows their generated ids, so the second save updates
            // the existing goal instead of adding a third row.
            Assert.Equal(goalRows.Rows[1]["foligoalid"], saved.Rows[1]["foligoalid"]);
            // DeleteMaster with the folio filter removes all of that folio's goals, as the empty
            // read confirms.
            Assert.True(goals.DeleteMaster(filter));
            Assert.Empty(goals.GetData(filter).Rows);
        }

        [Fact]
        public void FundBatchUpdateComparisonAndBulkEmail()
        {
            int first = Db.Fund("Compared Fund A");
            // Db.Fund creates the fund with an AMC. The second fund is added under the same AMC so
            // that the batch grid lists both.
            int amcId = Convert.ToInt32(Db.Execute("SELECT amcid FROM fund WHERE fundid = @p0", first));
            int second = Db.Insert("fund", "amcid", amcId, "fundname", "Compared Fund B");

            FundBatchUpdateBL batch = new FundBatchUpdateBL(Db.Lib);
            DataSet funds = batch.GetDetailData(Db.Parameters("AMCID", amcId));
            Assert.Equal(2, funds.Tables[0].Rows.Count);
            // Only the second fund's minimum amount is edited, and the direct query confirms the
            // save wrote it to the fund table.
            funds.Tables[0].Rows[1]["minamount"] = 5000m;
            Assert.True(batch.SaveData(funds));
            Assert.Equal(5000m, Db.Execute("SELECT minamount FROM fund WHERE fundid = @p0", second));

            Db.Insert("nav", "fundid", first, "navdate", new DateTime(2026, 8, 3), "nav", 10m);
            Db.Insert("nav", "fundid", second, "navdate", new DateTime(2026, 8, 3), "nav", 30m);
            Db.Insert("nav", "fundid", second, "navdate", new DateTime(2026, 8, 4), "nav", 31m);
            DataSet compared = new FundComparisionBL(Db.Lib).GetDetailData(Db.Parameters("FundID1", first, "FundID2", second,
                "FromDate", new DateTime(2026, 8, 1), "ToDate", new DateTime(2026, 8, 31)));
            Assert.Equal(2, compared.Tables["FundData"].Rows.Count);
            DataTable navs = compared.Tables["NAVData"];
            // NAV rows come one per date, with the first fund's NAV followed by the second's; the
            // fourth column is empty in both rows.
            Assert.Equal(new object[] { new DateTime(2026, 8, 3), 10m, 30m, DBNull.Value }, navs.Rows[0].ItemArray);
            // The first fund has no NAV on the 4th, so its cell is DBNull rather than the previous
            // day's 10.
            Assert.Equal(new object[] { new DateTime(2026, 8, 4), DBNull.Value, 31m, DBNull.Value }, navs.Rows[1].ItemArray);

            // Of the AMC's two folios, only the one with an email is returned as a bulk-email
            // recipient.
            int mailed = Db.Insert("folio", "folinumb", "MAIL-1", "amcid", amcId, "email", "investor@example.com");
            Db.Insert("folio", "folinumb", "MAIL-2", "amcid", amcId);
            DataTable recipients = new BulkEmailBL(Db.Lib).GetDetailData(Db.Parameters("AMCID", amcId)).Tables[0];
            Assert.Equal(mailed, recipients.Rows.Cast<DataRow>().Single()["FoliID"]);
        }
    }
}
