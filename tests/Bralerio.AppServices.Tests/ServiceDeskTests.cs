/*
 * Drives the service-desk business classes against the shared test database. Each test inserts its
 * own rows and then checks what the classes read back. MFServiceRequestBL is taken through save,
 * update, status change, lookup and delete, and through the reference codes it numbers per branch
 * and request type. The registers, request types with their documents, dashboard filters and
 * active-customer deletes are checked the same way. Many methods take and return keyed
 * dictionaries: "Result" flags success, "Rows" counts affected rows and "Data" holds the table
 * read. Grids are saved by fetching an empty table with the right columns, adding rows with a
 * DBNull id, and passing that table back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bralerio.AppServices.BusinessLogic.VMGold.MF;
using Xunit;

namespace Bralerio.AppServices.Tests
{
    /// <summary>
    /// xUnit runs classes in the same named collection one at a time, so these tests never
    /// interleave with TransactionTests on the same database. Exact counts, such as the five
    /// dashboard rows, still assume no other test writes rows with the same branch and type.
    /// </summary>
    [Collection("db")]
    public class ServiceDeskTests
    {
        /// <summary>
        /// Unwraps the "Data" entry of a result dictionary. A missing key or a value that is not a
        /// DataTable throws instead of yielding null.
        /// </summary>
        private static DataTable Data(Dictionary<string, object> result)
        {
            return (DataTable)result["Data"];
        }

        [Fact]
        public void ServiceRequestsAreSavedChangedNumberedAndDeleted()
        {
            MFServiceRequestBL bl = new MFServiceRequestBL(Db.Lib);
            // Codes are branch/type/five-digit sequence, so with no saved request for this pair
            // the first code is 00001.
            string code = bl.GetAutoRefCode("PUNE", "NAMECHANGE");
            Assert.Equal("PUNE/NAMECHANGE/00001", code);
            // The dictionary has no servrequid, so this inserts, and the returned "servrequid"
            // carries the new id.
            var saved = bl.SaveServiceRequest(new Dictionary<string, object>
            {
                ["refcode"] = code, ["branch"] = "PUNE", ["requtype"] = "NAMECHANGE", ["status"] = "Open", ["custname"] = "Ravi"
            });
            Assert.True((bool)saved["Result"]);
            string id = saved["servrequid"].ToString();
            // Passing servrequid turns the save into an update of only the keys given: the later
            // read still shows the original status and customer name.
            bl.SaveServiceRequest(new Dictionary<string, object> { ["servrequid"] = id, ["remarks"] = "Documents asked" });
            // The sequence counts saved requests. One saved PUNE request gives 00002, since the
            // update above did not add a second. A different branch starts its own sequence at
            // 00001.
            Assert.Equal("PUNE/NAMECHANGE/00002", bl.GetAutoRefCode("PUNE", "NAMECHANGE"));
            Assert.Equal("NASIK/NAMECHANGE/00001", bl.GetAutoRefCode("NASIK", "NAMECHANGE"));

            // Keys here are capitalised, while the dashboard test passes "servrequid" and
            // "status"; both forms reach the row.
            var status = bl.UpdateServiceRequestStatus(new Dictionary<string, string> { ["ServRequID"] = id, ["Status"] = "Closed" });
            Assert.Equal(1, status["Rows"]);
            // An empty branch applies no branch filter. The mismatched branch on the next lookup
            // makes "Result" false rather than throwing.
            DataRow request = Data(bl.GetServiceRequest(new Dictionary<string, string> { ["servrequid"] = id, ["branch"] = "" })).Rows[0];
            Assert.Equal(new object[] { "Closed", "Documents asked", "Ravi" }, new[] { request["status"], request["remarks"], request["custname"] });
            Assert.False((bool)bl.GetServiceRequest(new Dictionary<string, string> { ["servrequid"] = id, ["branch"] = "NASIK" })["Result"]);

            Assert.True((bool)bl.DeleteServiceRequest(new Dictionary<string, string> { ["servrequid"] = id })["Result"]);
            Assert.False((bool)bl.GetServiceRequest(new Dictionary<string, string> { ["servrequid"] = id })["Result"]);
            // With no id nothing matches, so the delete reports zero rows instead of failing.
            Assert.Equal(0, bl.DeleteServiceRequest(new Dictionary<string, string>())["Rows"]);
        }

        [Fact]
        public void InwardAndOutwardRegistersAreSavedFoundAndDeleted()
        {
            MFServiceRequestBL bl = new MFServiceRequestBL(Db.Lib);
            // "-1" matches no row, so this returns an empty table used as the grid to fill. Its
            // columns are id, date, branch, sender type, sender name and subject, in the order the
            // rows below are added.
            DataTable inward = bl.GetUMInwardRegisterDeat("-1");
            inward.Rows.Add(DBNull.Value, new DateTime(2026, 12, 1), "PUNE", "AMC", "Rapid AMC", "Statement");
            inward.Rows.Add(DBNull.Value, new DateTime(2026, 12, 2), "PUNE", "AMC", "Radiant AMC", "Cheque");
            inward.Rows.Add(DBNull.Value, new DateTime(2026, 12, 2), "PUNE", "Investor", "Ramesh", "Letter");
            Assert.True(bl.SaveInwardReg(inward));
            // The lookup filters by typed text and sender type and sorts by name. The Investor
            // sender also starts with "Ra" but is left out, so only the two AMC senders come back,
            // Radiant before Rapid.
            Assert.Equal(new[] { "Radiant AMC", "Rapid AMC" }, bl.GetSendertype("Ra", "AMC").Rows.Cast<DataRow>().Select(r => (string)r["sendername"]));
            DataTable outward = bl.GetUMOutwardRegisterDeat("-1");
            outward.Rows.Add(DBNull.Value, new DateTime(2026, 12, 3), "PUNE", "Investor", "Ramesh", "Reply");
            Assert.True(bl.SaveOutwardReg(outward));

            // An empty id lists every inward row, and DataTable.Select then picks the one saved
            // above by sender name.
            string inwardId = bl.GetUMInwardRegisterDeat("").Select("sendername = 'Ramesh'").Single()["inwaid"].ToString();
            Assert.Equal("Letter", bl.GetUMInwardRegisterDeat(inwardId).Rows[0]["subject"]);
            Assert.Equal(1, bl.DeleteInwardRegister(new Dictionary<string, string> { ["inwaid"] = inwardId })["Rows"]);
            // After the delete, the same id yields an empty table rather than an error.
            Assert.Empty(bl.GetUMInwardRegisterDeat(inwardId).Rows);
            // Takes whichever outward row comes first; at least one exists because of the save
            // above.
            string outwardId = bl.GetUMOutwardRegisterDeat("").Rows[0]["outwid"].ToString();
            Assert.True((bool)bl.DeleteOutwardRegister(new Dictionary<string, string> { ["outwid"] = outwardId })["Result"]);
        }

        [Fact]
        public void RequestTypesDocumentsBranchesAndRemarks()
        {
            MFServiceRequestBL bl = new MFServiceRequestBL(Db.Lib);
            // -1 returns the empty template, 0 returns every type, and a real id returns that type
            // alone. The columns are id, name, SLA code and days.
            DataTable types = bl.GetRequestType(-1);
            types.Rows.Add(DBNull.Value, "Address Change", "SLA-ADDR", 7);
            Assert.True(bl.SaveRequestType(types));
            // The id is read back by name because the save assigns it.
            int typeId = (int)bl.GetRequestType(0).Select("requtypename = 'Address Change'").Single()["requtypeid"];
            Assert.Equal(7, bl.GetRequestType(typeId).Rows[0]["sladays"]);

            // A code with no documents yields an empty table used as the template. Documents
            // belong to a request type through its code, and 0 as the second argument lists every
            // document for that code.
            DataTable documents = Data(bl.GetServRequDoc("SLA-NONE", 0));
            documents.Rows.Add(DBNull.Value, "SLA-ADDR", "Address proof", true);
            documents.Rows.Add(DBNull.Value, "SLA-ADDR", "Request letter", false);
            Assert.True(bl.SaveRequestDocument(documents));
            DataTable saved = Data(bl.GetServRequDoc("SLA-ADDR", 0));
            Assert.Equal(2, saved.Rows.Count);
            int docuId = (int)saved.Rows[0]["docuid"];
            Assert.Single(Data(bl.GetServRequDoc("SLA-ADDR", docuId)).Rows);
            // Deleting one of the two documents leaves exactly one for the code, as the next read
            // checks.
            Assert.True(bl.DeleteServRequDoc(docuId));
            Assert.Single(Data(bl.GetServRequDoc("SLA-ADDR", 0)).Rows);
            Assert.True(bl.DeleteRequType(typeId));
            Assert.Empty(bl.GetRequestType(typeId).Rows);

            // Branches and remarks are written straight into their tables, since the class only
            // reads them. Contains is used because other rows may already exist.
            Db.Insert("branch", "branname", "Zeta Branch");
            Db.Insert("servremark", "remark", "Zeta remark");
            Assert.Contains("Zeta Branch", bl.GetBranchName().Rows.Cast<DataRow>().Select(r => (string)r["branname"]));
            Assert.Contains("Zeta remark", bl.GetServRemarks().Rows.Cast<DataRow>().Select(r => (string)r["remark"]));
        }

        [Fact]
        public void DashboardFiltersByDueStatusAndListsRequestsWaitingForDocuments()
        {
            DateTime today = DateTime.Today;
            // Five GOA/DASH requests are inserted. This one is open, due yesterday, with documents
            // pending. The others are open and due in three days; already closed; for another RM;
            // and open and past due but closed through the class below.
            int overdue = Db.Insert("servicerequest", "branch", "GOA", "requtype", "DASH", "status", "Open", "rmid", 4, "requdate", today.AddDays(-10), "duedate", today.AddDays(-1), "docupending", true);
            int dueSoon = Db.Insert("servicerequest", "branch", "GOA", "requtype", "DASH", "status", "Open", "rmid", 4, "requdate", today.AddDays(-2), "duedate", today.AddDays(3));
            Db.Insert("servicerequest", "branch", "GOA", "requtype", "DASH", "status", "Closed", "rmid", 4, "requdate", today.AddDays(-20), "duedate", today.AddDays(-15), "closdate", today.AddDays(-16), "docupending", true);
            Db.Insert("servicerequest", "branch", "GOA", "requtype", "DASH", "status", "Open", "rmid", 5, "requdate", today.AddDays(-2), "duedate", today.AddDays(30));
            int closed = Db.Insert("servicerequest", "branch", "GOA", "requtype", "DASH", "status", "Open", "rmid", 4, "requdate", today.AddDays(-9), "duedate", today.AddDays(-2), "docupending", true);
            MFServiceRequestBL bl = new MFServiceRequestBL(Db.Lib);
            // After this, only two of the five are open for RM 4. Three rows carry pending
            // documents, but only one of those is still open.
            bl.UpdateServiceRequestStatus(new Dictionary<string, string> { ["servrequid"] = closed.ToString(), ["status"] = "Closed" });
            // Dates go in as yyyy-MM-dd strings. Empty strings, like the empty status and branch
            // and the zero ids, apply no filter, as the first count of five shows.
            string from = today.AddDays(-30).ToString("yyyy-MM-dd"), to = today.ToString("yyyy-MM-dd");

            Assert.Equal(5, bl.GetServReqDashBoardData("DASH", "", "", "GOA", 0, "", "", 0).Rows.Count);
            // "Overdue" keeps only open requests past their due date. The closed ones due 2 and 15
            // days ago are left out, though both are past due.
            Assert.Equal(overdue, bl.GetServReqDashBoardData("DASH", "", "Overdue", "GOA", 0, from, to, 4).Rows.Cast<DataRow>().Single()["servrequid"]);
            // With status Open, RM 4 and 5 as the fifth argument, the overdue open request drops
            // out and only the one due in three days is returned.
            Assert.Equal(dueSoon, bl.GetServReqDashBoardData("DASH", "Open", "", "", 5, from, to, 4).Rows.Cast<DataRow>().Single()["servrequid"]);
            // The date range applies to the request date: only the two requests raised two days
            // ago fall within the last five days.
            Assert.Equal(2, bl.GetServReqDashBoardData("DASH", "", "", "", 0, today.AddDays(-5).ToString("yyyy-MM-dd"), to, 0).Rows.Count);
            // Of the three rows with documents pending, two are closed, so only the overdue one is
            // listed.
            Assert.Equal(overdue, bl.GetServReqDashBoardDocuPendList("DASH").Rows.Cast<DataRow>().Single()["servrequid"]);
        }

        [Fact]
        public void ActiveCustomersAreListedAndDeletedByAssetClass()
        {
            // One member holds three asset classes and a second member holds one. This lets the
            // deletes be checked as partial, as total, and as not spilling over to the other
            // member.
            foreach (string asset in new[] { "MF", "Fixed Deposit", "Insurance" })
            {
                Db.Insert("activecustomer", "membid", "M-77", "custtype", "Individual", "custname", "Meera", "branch", "PUNE", "assetclass", asset, "email", "m@example.com");
            }
            Db.Insert("activecustomer", "membid", "M-78", "custtype", "Individual", "custname", "Mohan", "branch", "PUNE", "assetclass", "MF");
            MFServiceRequestBL bl = new MFServiceRequestBL(Db.Lib);
            DataTable filter = new DataTable();
            filter.Columns.Add("membid", typeof(string));
            filter.Columns.Add("assetclass", typeof(string));
            // The filter names the member with an empty asset class, which lists every class.
            filter.Rows.Add("M-77", "");

            DataTable listed = bl.GetActiveCustomerList(0, filter);
            Assert.Equal(3, listed.Rows.Count);
            // With 0 as the first argument the list omits the email column, while GetCustomersList
            // with 1 includes it.
            Assert.False(listed.Columns.Contains("email"));
            Assert.True(bl.GetCustomersList(1, filter).Tables[0].Columns.Contains("email"));

            // The last argument lists classes comma-separated; these two are removed and Insurance
            // stays.
            Assert.True(bl.DeleteActiveCustomer("M-77", "Individual", false, "MF, Fixed Deposit"));
            Assert.Equal("Insurance", bl.GetActiveCustomerList(0, filter).Rows.Cast<DataRow>().Single()["assetclass"]);
            // With the flag true and an empty type and class list, every remaining row for the
            // member is deleted.
            Assert.True(bl.DeleteActiveCustomer("M-77", "", true, ""));
            Assert.Empty(bl.GetActiveCustomerList(0, filter).Rows);
            filter.Rows[0]["membid"] = "M-78";
            // The other member's row survives both deletes.
            Assert.Single(bl.GetActiveCustomerList(0, filter).Rows);
        }

        [Fact]
        public void ServiceRequestTableIsSaved()
        {
            // SaveRequest takes a plain DataTable whose column names match servicerequest columns.
            // The distinct branch lets the scalar query find this single row.
            DataTable requests = new DataTable();
            requests.Columns.Add("branch", typeof(string));
            requests.Columns.Add("requtype", typeof(string));
            requests.Columns.Add("custname", typeof(string));
            requests.Rows.Add("SINGLE", "KYC", "Single table customer");
            Assert.True(new ServiceRequestBL(Db.Lib).SaveRequest(requests));
            Assert.Equal("Single table customer", Db.Execute("SELECT custname FROM servicerequest WHERE branch = 'SINGLE'"));
        }

        [Fact]
        public void RelationshipActivitiesAreSavedListedForTheRMAndDismissed()
        {
            MFRelActivityBL bl = new MFRelActivityBL(Db.Lib);
            // A save without relactid inserts and returns the new id. The second save has no
            // activity date.
            string first = bl.SaveRelActivity(new Dictionary<string, object> { ["rmid"] = 91, ["custname"] = "Anil", ["activity"] = "Review call", ["actidate"] = new DateTime(2026, 12, 20) })["relactid"].ToString();
            string second = bl.SaveRelActivity(new Dictionary<string, object> { ["rmid"] = 91, ["custname"] = "Sunita", ["activity"] = "Meeting" })["relactid"].ToString();
            bl.SaveRelActivity(new Dictionary<string, object> { ["rmid"] = 92, ["custname"] = "Other", ["activity"] = "Call" });
            // Passing relactid updates only the activity text of that row.
            bl.SaveRelActivity(new Dictionary<string, object> { ["relactid"] = second, ["activity"] = "Portfolio meeting" });

            Assert.Equal("Portfolio meeting", Data(bl.GetRelActivity(new Dictionary<string, string> { ["relactid"] = second })).Rows[0]["activity"]);
            // RM 92's activity is not in RM 91's list.
            Assert.Equal(2, bl.GetRMActivity(91).Rows.Count);
            // After dismissing with 2, the first activity no longer matches status "0" while the
            // untouched second still does. GetRMActivity also accepts the id as a string and
            // leaves the dismissed activity out.
            Assert.True(bl.DismissActivity(first, 2));
            Assert.Equal(second, Data(bl.GetRelActivity(new Dictionary<string, string> { ["rmid"] = "91", ["status"] = "0" })).Rows.Cast<DataRow>().Single()["relactid"].ToString());
            Assert.Equal(second, bl.GetRMActivity("91").Rows.Cast<DataRow>().Single()["relactid"].ToString());
            Assert.Equal(1, bl.DeleteRelActivity(new Dictionary<string, string> { ["relactid"] = second })["Rows"]);
            // With the second deleted and the first dismissed, RM 91 has nothing listed.
            Assert.Empty(bl.GetRMActivity(91).Rows);
        }

        [Fact]
        public void TransactionApplicationsAreNumberedSavedFilteredAndDeleted()
        {
            TransactionApplicationsBL bl = new TransactionApplicationsBL(Db.Lib);
            // The code is fetched before saving, and the second save takes a fresh code. The saved
            // codes are therefore 00001 and 00002, and the next code offered is 00003.
            string code = bl.GetAutoAppCode("THANE", "SIP");
            string id = bl.SaveApplication(new Dictionary<string, object> { ["appcode"] = code, ["branch"] = "THANE", ["apptype"] = "SIP", ["amount"] = 5000m, ["status"] = "Received" })["appid"].ToString();
            bl.SaveApplication(new Dictionary<string, object> { ["appcode"] = bl.GetAutoAppCode("THANE", "SIP"), ["branch"] = "THANE", ["apptype"] = "SIP", ["status"] = "Received" });
            Assert.Equal("THANE/SIP/00001", code);
            Assert.Equal("THANE/SIP/00003", bl.GetAutoAppCode("THANE", "SIP"));

            // Only the first application moves to Processed, so the branch-and-status export finds
            // just the second, numbered 00002.
            Assert.Equal(1, bl.UpdateApplicationStatus(new Dictionary<string, string> { ["AppID"] = id, ["Status"] = "Processed" })["Rows"]);
            Assert.Equal(5000m, Data(bl.GetApplication(new Dictionary<string, string> { ["appid"] = id })).Rows[0]["amount"]);
            DataTable excel = Data(bl.GetExcelData(new Dictionary<string, string> { ["branch"] = "THANE", ["status"] = "Received" }));
            Assert.Equal("THANE/SIP/00002", excel.Rows.Cast<DataRow>().Single()["appcode"]);
            Assert.True((bool)bl.DeleteApplication(new Dictionary<string, string> { ["appid"] = id })["Result"]);
            // After the delete, "Result" is false for the same id.
            Assert.False((bool)bl.GetApplication(new Dictionary<string, string> { ["appid"] = id })["Result"]);
        }
    }
}
