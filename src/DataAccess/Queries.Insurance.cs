/*
 * Registers the insurance selectors under MI keys: the product snapshot and its search, the charge
 * and policy editors, fund performance either stored or computed from NAVs, top customers by
 * holding value, and a NAV comparison report. Product queries are scoped by ProductFilter and fund
 * reports by ListedFunds, while FundReturns feeds both MI.FUNDPERFORMANCEDETAIL and
 * MI.FUNDBENCHMARKDETAIL. The last step copies the MF.BulkEmail entry to MI.BulkEmail, so both
 * names give the same queries.
 */
using System.Collections.Generic;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// Insurance products and policies, and the MIS reports.
    /// </summary>
    internal static partial class Queries
    {
        /// <summary>
        /// It carries no table alias, so it works unqualified in single-table queries and after
        /// "p." in the joined one. A null ProdID matches no rows, because prodid = NULL is never
        /// true.
        /// </summary>
        private const string ProductFilter = "prodid = @ProdID::int";

        /// <summary>
        /// The funds of a comma-separated FundIDs list.
        /// </summary>
        private const string ListedFunds = "fundid = ANY(string_to_array(@FundIDs::text, ',')::int[])";

        /// <summary>
        /// Each listed fund's return in percent over each of the Periods (months, comma-separated)
        /// up to AsOnDate, from the last NAV on or before each end, with its benchmark's beside it.
        /// </summary>
        private const string FundReturns =
            @"WITH p AS (SELECT unnest(string_to_array(@Periods::text, ','))::int AS months)
              SELECT f.fundid AS ""FundID"", f.fundname AS ""FundName"", p.months AS ""Months"", s.nav AS ""StartNAV"", e.nav AS ""EndNAV"",
                     ROUND((e.nav / s.nav - 1) * 100, 2) AS ""Return"", b.benchname AS ""BenchName"",
                     ROUND((be.value / bs.value - 1) * 100, 2) AS ""BenchmarkReturn""
              FROM fund f CROSS JOIN p LEFT JOIN benchmark b ON b.benchid = f.benchid
              LEFT JOIN LATERAL (SELECT nav FROM nav WHERE fundid = f.fundid AND navdate <= @AsOnDate::timestamp
                                 ORDER BY navdate DESC LIMIT 1) e ON true
              LEFT JOIN LATERAL (SELECT nav FROM nav WHERE fundid = f.fundid
                                 AND navdate <= @AsOnDate::timestamp - make_interval(months => p.months) ORDER BY navdate DESC LIMIT 1) s ON true
              LEFT JOIN LATERAL (SELECT value FROM benchmarkvalue WHERE benchid = f.benchid AND valuedate <= @AsOnDate::timestamp
                                 ORDER BY valuedate DESC LIMIT 1) be ON true
              LEFT JOIN LATERAL (SELECT value FROM benchmarkvalue WHERE benchid = f.benchid
                                 AND valuedate <= @AsOnDate::timestamp - make_interval(months => p.months) ORDER BY valuedate DESC LIMIT 1) bs ON true
              WHERE f." + ListedFunds + " ORDER BY f.fundid, p.months";

        /// <summary>
        /// Each filter is skipped when its parameter is null, and the follow-up date range includes
        /// both ends. With every parameter null, all policies come back.
        /// </summary>
        private const string Policies =
            @"SELECT * FROM policy WHERE (@PoliID::int IS NULL OR poliid = @PoliID::int) AND (@ProdID::int IS NULL OR prodid = @ProdID::int)
              AND (@FromDate::timestamp IS NULL OR fupdate >= @FromDate::timestamp) AND (@ToDate::timestamp IS NULL OR fupdate <= @ToDate::timestamp)
              ORDER BY poliid";

        private static void AddInsurance()
        {
            // Every table is scoped to the one ProdID, and several of them read different columns
            // of the same product row. Riders Available is always null. PremiumAllocationCharges
            // is sorted by its term, ppt, premium and payment-mode columns before policy year,
            // unlike the MI.PremiumAllocationCharges editor, which sorts by pacid alone.
            Add("MI.ProductSnapshot", new SelectorSql
            {
                Details = Tables(
                    T("ProductData",
                      @"SELECT p.prodcode AS ""ProdCode"", p.prodname AS ""ProdName"", i.insuname AS ""InsuName"", p.stardate AS ""StarDate"",
                               p.effedate AS ""EffeDate"", p.brocname AS ""BrocName"", p.ishealthplan AS ""IsHealthPlan"", p.isulipplan AS ""IsULIPPlan""
                        FROM product p LEFT JOIN insurer i ON i.insuid = p.insuid WHERE p." + ProductFilter),
                    T("FeatureData", @"SELECT prodid AS ""ProdID"", plantype AS ""Plan Type"", NULL::text AS ""Riders Available"" FROM product WHERE " + ProductFilter),
                    T("HealthFeatureData", @"SELECT prodid AS ""ProdID"", hospitalcash AS ""Hospital Cash"", roomrent AS ""Room Rent"" FROM product WHERE " + ProductFilter),
                    T("RiderData", @"SELECT ridename AS ""RideName"" FROM rider WHERE " + ProductFilter + " ORDER BY rideid"),
                    T("FundManagementCharges", @"SELECT fundshorname AS ""FundShorName"", charges AS ""Charges"" FROM fundmanagementcharge WHERE " + ProductFilter + " ORDER BY fmcid"),
                    // Sorted by the conditions that the snapshot groups consecutive rows by, then by policy year.
                    T("PremiumAllocationCharges", "SELECT * FROM premiumallocationcharge WHERE " + ProductFilter
                        + " ORDER BY termfrom, termto, pptfrom, pptto, premfrom, premto, paymmode, poliyearfrom, pacid"),
                    T("PolicyAdminCharges", "SELECT * FROM policyadmincharge WHERE " + ProductFilter + " ORDER BY padcid"),
                    T("OtherCharges", @"SELECT guarchar AS ""GuarChar"", surrchar AS ""SurrChar"", miscchar AS ""MiscChar"" FROM product WHERE " + ProductFilter),
                    T("BenefitData", @"SELECT prodid AS ""ProdID"", deathbenefit AS ""Death Benefit"", maturitybenefit AS ""Maturity Benefit"" FROM product WHERE " + ProductFilter),
                    T("TermsData", @"SELECT prodid AS ""ProdID"", freelookperiod AS ""Free Look Period"", graceperiod AS ""Grace Period"" FROM product WHERE " + ProductFilter),
                    T("BoundaryData", "SELECT * FROM product WHERE " + ProductFilter))
            });
            // Runs a case-insensitive substring search over product and insurer names, and a null
            // FilterBy lists every product. Because the insurer join is a left join, products
            // without an insurer still match on their own name.
            Add("MI.VMGOLDMIPRODUCTSNAPSHOT", new SelectorSql
            {
                GetData = @"SELECT p.prodid AS ""ProdID"", p.prodcode AS ""ProdCode"", p.prodname AS ""ProdName"", i.insuname AS ""InsuName""
                            FROM product p LEFT JOIN insurer i ON i.insuid = p.insuid
                            WHERE @FilterBy::text IS NULL OR p.prodname ILIKE '%' || @FilterBy::text || '%' OR i.insuname ILIKE '%' || @FilterBy::text || '%'
                            ORDER BY p.prodname"
            });
            Add("MI.PolicyAdminCharges", new SelectorSql
            {
                GetData = "SELECT * FROM policyadmincharge WHERE " + ProductFilter + " ORDER BY padcid",
                Saves = Saves(S("PolicyAdminChargesData", "policyadmincharge"))
            });
            Add("MI.PremiumAllocationCharges", new SelectorSql
            {
                GetData = "SELECT * FROM premiumallocationcharge WHERE " + ProductFilter + " ORDER BY pacid",
                Saves = Saves(S("PremiumAllocationChargesData", "premiumallocationcharge"))
            });
            // Reads through the Policies filter and saves both the policy rows and their premium
            // schedule.
            Add("MI.PolicyAlteration", new SelectorSql
            {
                GetData = Policies,
                Saves = Saves(S("PolicyData", "policy"), S("PremiumScheduleData", "premiumschedule"))
            });
            // Shares the Policies query with MI.PolicyAlteration.
            Add("MI.PolicyFUPDateBatchUpdate", Editable(Policies, "PolicyData", "policy"));
            // Has no query of its own. The fundperformance rows it saves are the ones
            // ProcessReportData in MI.FUNDPERFORMANCEDETAIL reads back.
            Add("MI.UpdateFundPerformance", new SelectorSql { Saves = Saves(new SaveSpec("FundPerformanceData", "fundperformance") { Replace = true }) });
            // ProcessReportData takes, for each listed fund, the latest perfdate on or before
            // AsOnDate and returns every period stored for that date. A fund whose last update
            // covered fewer periods therefore shows only those periods. GetReturnsFromNAV computes
            // the returns from NAVs instead. Both name their table FundPerformanceData and share
            // the FundID, FundName, Months and Return columns.
            Add("MI.FUNDPERFORMANCEDETAIL", new SelectorSql
            {
                Process = new Dictionary<string, NamedSql[]>
                {
                    ["ProcessReportData"] = Tables(T("FundPerformanceData",
                        @"SELECT p.fundid AS ""FundID"", f.fundname AS ""FundName"", p.months AS ""Months"", p.returnperc AS ""Return"", p.perfdate AS ""PerfDate""
                          FROM fundperformance p JOIN fund f ON f.fundid = p.fundid
                          WHERE p." + ListedFunds + @" AND p.perfdate = (SELECT MAX(perfdate) FROM fundperformance q
                                WHERE q.fundid = p.fundid AND q.perfdate <= @AsOnDate::timestamp)
                          ORDER BY p.fundid, p.months")),
                    ["GetReturnsFromNAV"] = Tables(T("FundPerformanceData", FundReturns))
                }
            });
            // Reuses FundReturns, which gives each fund one row per entry in Periods, so Periods
            // "1,12" gives two rows. A start NAV of 50 and an end NAV of 55 give a Return of
            // 10.00. When no NAV or benchmark value exists on or before a start date, the left
            // join leaves it null, and that return is null too.
            Add("MI.FUNDBENCHMARKDETAIL", new SelectorSql
            {
                Process = new Dictionary<string, NamedSql[]> { ["GetFundBenchmarkDetail"] = Tables(T("FundBenchmarkData", FundReturns)) }
            });
            // Net units per folio and fund up to AsOnDate are valued at the fund's last NAV on or
            // before AsOnDate, then summed per investor name; for example, 10 units at 20 plus 5
            // at 40 gives 400. The inner lateral join drops holdings that have no NAV yet, and
            // unnamed folios are left out. Only positive totals remain, and ORDER BY 2 ranks by
            // Holding before TopN cuts the list.
            Add("MI.VMGOLDMITOPCUSTOMERS", new SelectorSql
            {
                Details = Tables(T("TopCustomersData",
                    @"SELECT f.investorname AS ""Customer"", SUM(h.units * n.nav) AS ""Holding""
                      FROM (SELECT t.foliid, t.fundid, SUM(" + SignedUnits + @") AS units FROM " + LiveTransactions + @" t
                            JOIN trantype tt ON tt.trantypeid = t.trantypeid WHERE t.trandate <= @AsOnDate::timestamp
                            GROUP BY t.foliid, t.fundid) h
                      JOIN folio f ON f.foliid = h.foliid
                      JOIN LATERAL (SELECT nav FROM nav WHERE fundid = h.fundid AND navdate <= @AsOnDate::timestamp
                                    ORDER BY navdate DESC LIMIT 1) n ON true
                      WHERE f.investorname IS NOT NULL GROUP BY f.investorname HAVING SUM(h.units * n.nav) > 0
                      ORDER BY 2 DESC LIMIT @TopN::int"))
            });
            // NAVComparisonData has one row per fund and NAV date within the inclusive range,
            // ordered by date and then fund name. HolidayData keeps only holidays with no fund,
            // with the date formatted as text.
            Add("MI.NAVComparisonReport", new SelectorSql
            {
                Details = Tables(
                    T("NAVComparisonData",
                      @"SELECT n.navdate AS ""NAVDate"", f.fundname AS ""FundName"", n.nav AS ""NAV"" FROM nav n JOIN fund f ON f.fundid = n.fundid
                        WHERE n." + ListedFunds + " AND n.navdate BETWEEN @FromDate::timestamp AND @ToDate::timestamp ORDER BY n.navdate, f.fundname"),
                    T("HolidayData",
                      @"SELECT to_char(holidate, 'DD/Mon/YYYY') AS ""HoliDate"" FROM holiday
                        WHERE holidate BETWEEN @FromDate::timestamp AND @ToDate::timestamp AND fundid IS NULL"))
            });
            All["MI.BulkEmail"] = All["MF.BulkEmail"];
        }
    }
}
