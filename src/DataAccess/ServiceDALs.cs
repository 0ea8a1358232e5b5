/*
 * Data access for service requests, inward and outward registers, request types and their
 * documents, active customers, relationship-manager activities and transaction applications. Most
 * methods pass a table name, a key column and the caller's values to the Save, Get, Delete,
 * Update, Find, SaveTable and NextCode helpers inherited from DictionaryDAL. The rest run their
 * own SQL through SqlHelper.Fill or Execute. These bind each @Name from the dictionary by a
 * case-insensitive key match and bind any name not found as NULL. In that SQL, NULLIF(@x::text,
 * '') turns a null or empty text filter into no condition, and 0 does the same for integer
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Npgsql;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// Service requests, inward and outward registers, request types and their documents, and
    /// the active customer list.
    /// </summary>
    public class MFServiceRequestDAL : DictionaryDAL, IMFServiceRequest
    {
        /// <summary>
        /// The columns of the active customer list when it is not exported.
        /// </summary>
        private const string ListColumns = "actcustid, membid, custtype, custname, branch, assetclass";

        /// <summary>
        /// A request is open until it has a closing date or its status is Closed.
        /// </summary>
        private const string Open = "(closdate IS NULL AND status IS DISTINCT FROM 'Closed')";

        /// <summary>
        /// Hands the DataLib to DictionaryDAL; the methods that run their own SQL open their
        /// connections through dataLibrary.
        /// </summary>
        public MFServiceRequestDAL(DataLib dataLib) : base(dataLib)
        {
        }

        public Dictionary<string, object> SaveServiceRequest(Dictionary<string, object> inputPara)
        {
            return Save("servicerequest", "servrequid", inputPara);
        }

        public Dictionary<string, object> GetServiceRequest(Dictionary<string, string> inputPara)
        {
            return Get("servicerequest", inputPara, "servrequid");
        }

        /// <summary>
        /// The requests of the type, status, branch and RM, made in the date range; DueStat
        /// "Overdue" or "Due" keeps the open requests past or not past their due date; OverDueIn
        /// keeps the open requests falling due within that many days.
        /// </summary>
        public DataTable GetServReqDashBoardData(string RequTyp, string Status, string DueStat, string Branch, int OverDueIn, string Fromdate, string Todate, int RMId)
        {
            // Open requests whose due date is before today are labelled Overdue, and everything
            // else is Due, including closed requests past their date. The same expression serves
            // as the DueStatus column and as the DueStat filter, so the filter matches the label
            // shown.
            const string dueStatus = "CASE WHEN " + Open + " AND duedate < CURRENT_DATE THEN 'Overdue' ELSE 'Due' END";
            // Every filter is optional: empty text, RMId 0 or OverDueIn 0 removes it. Fromdate and
            // Todate arrive as text and are cast to timestamp, so text that PostgreSQL cannot
            // parse fails the query. OverDueIn counts days from today: with 7, open requests due
            // from today through seven days ahead are kept, and overdue ones are not.
            return SqlHelper.Fill(dataLibrary,
                "SELECT *, " + dueStatus + @" AS ""DueStatus"" FROM servicerequest
                  WHERE (NULLIF(@RequTyp::text, '') IS NULL OR requtype = @RequTyp::text)
                  AND (NULLIF(@Status::text, '') IS NULL OR status = @Status::text)
                  AND (NULLIF(@Branch::text, '') IS NULL OR branch = @Branch::text)
                  AND (@RMId::int = 0 OR rmid = @RMId::int)
                  AND (NULLIF(@Fromdate::text, '') IS NULL OR requdate >= NULLIF(@Fromdate::text, '')::timestamp)
                  AND (NULLIF(@Todate::text, '') IS NULL OR requdate <= NULLIF(@Todate::text, '')::timestamp)
                  AND (NULLIF(@DueStat::text, '') IS NULL OR " + dueStatus + @" = @DueStat::text)
                  AND (@OverDueIn::int = 0 OR (" + Open + @" AND duedate >= CURRENT_DATE
                       AND duedate <= CURRENT_DATE + @OverDueIn::int))
                  ORDER BY duedate, servrequid",
                new Dictionary<string, object>
                {
                    ["RequTyp"] = RequTyp, ["Status"] = Status, ["DueStat"] = DueStat, ["Branch"] = Branch,
                    ["OverDueIn"] = OverDueIn, ["Fromdate"] = Fromdate, ["Todate"] = Todate, ["RMId"] = RMId
                }, "ServReqDashBoardData");
        }

        /// <summary>
        /// The active customers matching the filters in dtParam's first row (its columns name
        /// the list's columns); every column when isExport is 1.
        /// </summary>
        public DataTable GetActiveCustomerList(int isExport, DataTable dtParam)
        {
            // Only the first row of dtParam is read, and each column becomes a filter under its
            // column name; a DBNull cell converts to an empty string. A null or empty dtParam
            // gives no filters.
            Dictionary<string, string> filters = new Dictionary<string, string>();
            if (dtParam != null && dtParam.Rows.Count > 0)
            {
                foreach (DataColumn column in dtParam.Columns)
                {
                    filters[column.ColumnName] = Convert.ToString(dtParam.Rows[0][column]);
                }
            }
            DataTable customers = Find("activecustomer", filters, "membid, assetclass");
            if (isExport != 1)
            {
                // Narrows the table to the six list columns, in the order of ListColumns and under
                // the same table name. Splitting on ", " relies on the constant's exact separator;
                // a bare comma would leave leading spaces in the column names.
                customers = customers.DefaultView.ToTable("activecustomer", false, ListColumns.Split(new[] { ", " }, StringSplitOptions.None));
            }
            return customers;
        }

        public DataSet GetCustomersList(int isExport, DataTable dtParam)
        {
            // Wraps the list in a new DataSet as its only table.
            DataSet customers = new DataSet();
            customers.Tables.Add(GetActiveCustomerList(isExport, dtParam));
            return customers;
        }

        /// <summary>
        /// The open requests of the type still waiting for documents.
        /// </summary>
        public DataTable GetServReqDashBoardDocuPendList(string RequTyp)
        {
            // docupending is itself the condition, so a NULL value counts as not pending. Under
            // Open, a NULL status still counts as open.
            return SqlHelper.Fill(dataLibrary,
                "SELECT * FROM servicerequest WHERE docupending AND " + Open + @"
                  AND (NULLIF(@RequTyp::text, '') IS NULL OR requtype = @RequTyp::text) ORDER BY duedate, servrequid",
                new Dictionary<string, object> { ["RequTyp"] = RequTyp }, "DocuPendList");
        }

        public DataTable GetRequestType(int RequTypeID)
        {
            return Find("requesttype", new Dictionary<string, string> { ["requtypeid"] = RequTypeID.ToString() }, "requtypename");
        }

        public DataTable GetUMInwardRegisterDeat(string Id)
        {
            return Find("inwardregister", new Dictionary<string, string> { ["inwaid"] = Id }, "inwadate, inwaid");
        }

        /// <summary>
        /// Deletes the member's rows of that customer type: all of them, or those of the asset
        /// classes listed (comma-separated).
        /// </summary>
        public bool DeleteActiveCustomer(string membID, string custType, bool isDeleteAll, string AssetFilters)
        {
            // Runs on its own connection with no transaction and returns true when at least one
            // row was deleted. Unless isDeleteAll is set, only the asset classes in the comma list
            // are removed, each entry trimmed, so "A, B" matches A and B. A null list becomes "",
            // which string_to_array turns into an empty array; nothing then matches and the method
            // returns false. An empty custType matches every customer type.
            using (NpgsqlConnection connection = dataLibrary.OpenConnection())
            {
                return SqlHelper.Execute(connection, null,
                    @"DELETE FROM activecustomer WHERE membid = @MembID AND (NULLIF(@CustType::text, '') IS NULL OR custtype = @CustType::text)
                      AND (@IsDeleteAll OR assetclass IN (SELECT trim(a) FROM unnest(string_to_array(@AssetFilters::text, ',')) a))",
                    new Dictionary<string, object>
                    {
                        ["MembID"] = membID, ["CustType"] = custType, ["IsDeleteAll"] = isDeleteAll, ["AssetFilters"] = AssetFilters ?? ""
                    }) > 0;
            }
        }

        public DataTable GetUMOutwardRegisterDeat(string Id)
        {
            return Find("outwardregister", new Dictionary<string, string> { ["outwid"] = Id }, "outwdate, outwid");
        }

        /// <summary>
        /// The senders of the inward register of that type whose name starts with the prefix.
        /// </summary>
        public DataTable GetSendertype(string prefixText, string type)
        {
            // The prefix's % and _ are escaped with backslashes, LIKE's default escape, so they
            // match literally, and ILIKE ignores case. The prefix "a_" matches "A_x" but not
            // "Abx". A null prefix becomes "", which matches every sender of the type.
            return SqlHelper.Fill(dataLibrary,
                @"SELECT DISTINCT sendername FROM inwardregister WHERE (NULLIF(@Type::text, '') IS NULL OR sendertype = @Type::text)
                  AND sendername ILIKE replace(replace(@Prefix::text, '%', '\%'), '_', '\_') || '%' ORDER BY sendername",
                new Dictionary<string, object> { ["Type"] = type, ["Prefix"] = prefixText ?? "" }, "Senders");
        }

        public bool SaveInwardReg(DataTable dtInward)
        {
            return SaveTable(dtInward, "inwardregister");
        }

        public bool SaveOutwardReg(DataTable dtOutward)
        {
            return SaveTable(dtOutward, "outwardregister");
        }

        public Dictionary<string, object> DeleteServiceRequest(Dictionary<string, string> inputPara)
        {
            return Delete("servicerequest", inputPara);
        }

        public Dictionary<string, object> DeleteInwardRegister(Dictionary<string, string> inputPara)
        {
            return Delete("inwardregister", inputPara);
        }

        public Dictionary<string, object> DeleteOutwardRegister(Dictionary<string, string> inputPara)
        {
            return Delete("outwardregister", inputPara);
        }

        public Dictionary<string, object> UpdateServiceRequestStatus(Dictionary<string, string> inputPara)
        {
            // Changes only the status column of the request whose servrequid the input holds.
            return Update("servicerequest", "servrequid", Value(inputPara, "servrequid"), "status", Value(inputPara, "status"));
        }

        public string GetAutoRefCode(string Branch, string RequType)
        {
            return NextCode("servicerequest", "refcode", "requtype", Branch, RequType);
        }

        public Dictionary<string, object> GetServRequDoc(string ServRequSLAID, int DocuID)
        {
            return Get("servrequdoc", new Dictionary<string, string> { ["servrequslaid"] = ServRequSLAID, ["docuid"] = DocuID.ToString() }, "docuid");
        }

        public bool SaveRequestType(DataTable RequTypeData)
        {
            return SaveTable(RequTypeData, "requesttype");
        }

        public bool SaveRequestDocument(DataTable RequDoc)
        {
            return SaveTable(RequDoc, "servrequdoc");
        }

        public DataTable GetBranchName()
        {
            return Find("branch", new Dictionary<string, string>(), "branname");
        }

        public bool DeleteRequType(object ServRequID)
        {
            // Reads the Result entry of Delete's reply. A reply without that entry throws
            // KeyNotFoundException, and a non-boolean value throws InvalidCastException.
            return (bool)Delete("requesttype", new Dictionary<string, string> { ["requtypeid"] = Convert.ToString(ServRequID) })["Result"];
        }

        public bool DeleteServRequDoc(object DocuID)
        {
            return (bool)Delete("servrequdoc", new Dictionary<string, string> { ["docuid"] = Convert.ToString(DocuID) })["Result"];
        }

        public DataTable GetServRemarks()
        {
            return Find("servremark", new Dictionary<string, string>(), "remark");
        }
    }

    /// <summary>
    /// Relationship managers' activities with customers.
    /// </summary>
    public class MFRelActivityDAL : DictionaryDAL, IMFRelActivity
    {
        public MFRelActivityDAL(DataLib dataLib) : base(dataLib)
        {
        }

        public Dictionary<string, object> SaveRelActivity(Dictionary<string, object> inputPara)
        {
            return Save("relactivity", "relactid", inputPara);
        }

        public Dictionary<string, object> GetRelActivity(Dictionary<string, string> inputPara)
        {
            return Get("relactivity", inputPara, "actidate, relactid");
        }

        public Dictionary<string, object> DeleteRelActivity(Dictionary<string, string> inputPara)
        {
            return Delete("relactivity", inputPara);
        }

        /// <summary>
        /// The open activities (status 0) of the relationship manager.
        /// </summary>
        public DataTable GetRMActivity(object userid)
        {
            // Status 0 marks an open activity. userid is cast to int in the SQL, so a null binds
            // NULL and returns no rows.
            return SqlHelper.Fill(dataLibrary, "SELECT * FROM relactivity WHERE rmid = @RMID::int AND status = 0 ORDER BY actidate, relactid",
                new Dictionary<string, object> { ["RMID"] = userid }, "RMActivity");
        }

        public bool DismissActivity(object RelactID, int Status)
        {
            // Sets the activity's status to the given value; any value other than 0 drops it from
            // GetRMActivity.
            return (bool)Update("relactivity", "relactid", RelactID, "status", Status)["Result"];
        }
    }

    /// <summary>
    /// Transaction applications.
    /// </summary>
    public class TransactionApplicationsDAL : DictionaryDAL, ITransactionApplications
    {
        public TransactionApplicationsDAL(DataLib dataLib) : base(dataLib)
        {
        }

        public Dictionary<string, object> SaveApplication(Dictionary<string, object> inputPara)
        {
            return Save("tranapplication", "appid", inputPara);
        }

        public Dictionary<string, object> GetApplication(Dictionary<string, string> inputPara)
        {
            return Get("tranapplication", inputPara, "appid");
        }

        public Dictionary<string, object> DeleteApplication(Dictionary<string, string> inputPara)
        {
            return Delete("tranapplication", inputPara);
        }

        public Dictionary<string, object> UpdateApplicationStatus(Dictionary<string, string> inputPara)
        {
            return Update("tranapplication", "appid", Value(inputPara, "appid"), "status", Value(inputPara, "status"));
        }

        public string GetAutoAppCode(string Branch, string AppType)
        {
            return NextCode("tranapplication", "appcode", "apptype", Branch, AppType);
        }

        public Dictionary<string, object> GetExcelData(Dictionary<string, string> inputPara)
        {
            return Get("tranapplication", inputPara, "appdate, appid");
        }
    }

    /// <summary>
    /// Service requests saved as a table.
    /// </summary>
    public class ServiceRequestDAL : DictionaryDAL, IServiceRequestDAL
    {
        public ServiceRequestDAL(DataLib dataLib) : base(dataLib)
        {
        }

        public bool SaveRequest(DataTable requestData)
        {
            // Writes to the same servicerequest table that MFServiceRequestDAL reads and saves.
            return SaveTable(requestData, "servicerequest");
        }
    }
}
