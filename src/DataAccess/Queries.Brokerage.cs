/*
 * Registers the SQL of the brokerage selectors: TDS vouchers, upfront and trail payable and
 * receivable batches, reconciliation, trail and special rates, and client nominees. Shared
 * fragments are built once as static strings. The filter and offered-rate helpers splice column
 * expressions in as text, while the values arrive as named parameters. Several selectors reuse one
 * read query and differ in the name and table they save under.
 */
using System.Collections.Generic;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// Brokerage: the voucher with its trail commission, upfront and trail batches,
    /// reconciliation, rates and nominees.
    /// </summary>
    internal static partial class Queries
    {
        /// <summary>
        /// The optional AMC, fund and date-range filter; an empty parameter matches all.
        /// </summary>
        private static string Filter(string amc, string fund, string date)
        {
            // Each condition collapses to true when its parameter is NULL, so AMC, fund and each
            // date bound filter independently, and both date bounds are inclusive. Example: with
            // only @FundID = 12 set, rows with fundid 12 from any AMC and date pass. The arguments
            // are spliced in as SQL text; they are column expressions from this file, not
            // parameters.
            return "(@AMCID::int IS NULL OR " + amc + " = @AMCID::int) AND (@FundID::int IS NULL OR " + fund + " = @FundID::int)"
                + " AND (@FromDate::timestamp IS NULL OR " + date + " >= @FromDate::timestamp)"
                + " AND (@ToDate::timestamp IS NULL OR " + date + " <= @ToDate::timestamp)";
        }

        /// <summary>
        /// Written against the aliases fu and t, so each query using it must join fund as fu and
        /// mftransaction as t, which TransactionJoins supplies.
        /// </summary>
        private static readonly string TransactionFilter = Filter("fu.amcid", "t.fundid", "t.trandate");

        /// <summary>
        /// Expects the outer table to be aliased x and to have a tranid column. The leading and
        /// trailing spaces keep the concatenated FROM and WHERE text apart.
        /// </summary>
        private const string TransactionJoins =
            @" JOIN mftransaction t ON t.tranid = x.tranid JOIN fund fu ON fu.fundid = t.fundid
               JOIN folio f ON f.foliid = t.foliid ";

        /// <summary>
        /// Column aliases are double-quoted so that PostgreSQL keeps their mixed case. Ordering by
        /// date and then id keeps the rows of one day in a fixed order.
        /// </summary>
        private static readonly string UpfrontPayable =
            @"SELECT x.*, fu.amcid AS ""AMCID"", t.fundid AS ""FundID"", t.foliid AS ""FoliID"", f.folinumb AS ""FoliNumb"",
                     t.trandate AS ""TranDate"", t.amount AS ""Amount""
              FROM upfrontpayable x" + TransactionJoins + "WHERE " + TransactionFilter + " ORDER BY t.trandate, x.upfrpayaid";

        /// <summary>
        /// The LEFT JOIN LATERAL evaluates OfferedRate per row and keeps rows that have no rate.
        /// BrokerageRate packs the rate and its basis into one text value, with 0 and 1 when
        /// nothing matches. Example: a rate of 1.25 on basis 2 reads "1.25~2", and no rate reads
        /// "0~1".
        /// </summary>
        private static readonly string UpfrontReceivable =
            @"SELECT x.*, fu.amcid AS ""AMCID"", t.fundid AS ""FundID"", t.foliid AS ""FoliID"", t.trantypeid AS ""TranTypeID"",
                     t.trandate AS ""TranDate"", t.amount AS ""Amount"", t.amount AS ""Amount Invested"", t.units AS ""Units"",
                     t.tranloadamou AS ""TranLoadAmou"", t.brokfrom AS ""BrokFrom"", t.brokfromid AS ""BrokFromID"",
                     COALESCE(r.""BrokerageRate"", 0) || '~' || COALESCE(r.""CalculateOn"", 1) AS ""BrokerageRate"", NULL::numeric AS ""BrokRate""
              FROM upfrontreceivable x" + TransactionJoins
            + "LEFT JOIN LATERAL (" + OfferedRate("t.fundid", "t.trantypeid", "t.brokfrom", "t.brokfromid", "t.amount", "t.trandate")
            + ") r ON true WHERE " + TransactionFilter + " ORDER BY t.trandate, x.upfrreceid";

        /// <summary>
        /// The upfront rate in force on the date for the fund, transaction type, brokerage source
        /// and amount slab, each given as an SQL expression: BrokerageRate and CalculateOn.
        /// </summary>
        private static string OfferedRate(string fund, string tranType, string brokFrom, string brokFromId, string amount, string date)
        {
            // NOT istrail limits the match to upfront rates. A NULL transaction type, source or
            // source id on a rate row matches any value. A missing slab bound means 0 below, and
            // the amount itself above, which is no upper limit. Among rows effective on or before
            // the date, the newest wins. On the same date a row naming the source id beats an open
            // one, then source, then type.
            return @"SELECT brokrate AS ""BrokerageRate"", calcon AS ""CalculateOn"" FROM brokeragerate
                     WHERE NOT istrail AND fundid = " + fund + " AND (trantypeid IS NULL OR trantypeid = " + tranType + @")
                     AND (brokfrom IS NULL OR brokfrom = " + brokFrom + ") AND (brokfromid IS NULL OR brokfromid = " + brokFromId + @")
                     AND " + amount + " BETWEEN COALESCE(minamount, 0) AND COALESCE(maxamount, " + amount + @")
                     AND effedate <= " + date + @"
                     ORDER BY effedate DESC, brokfromid NULLS LAST, brokfrom NULLS LAST, trantypeid NULLS LAST LIMIT 1";
        }

        /// <summary>
        /// Both date bounds of Filter test fromdate, so a batch is picked by the day its period
        /// starts.
        /// </summary>
        private static readonly string TrailPayable =
            "SELECT * FROM trailpayable WHERE " + Filter("amcid", "fundid", "fromdate") + " ORDER BY fromdate, traipayaid";

        private static readonly string TrailReceivable =
            "SELECT * FROM trailreceivable WHERE " + Filter("amcid", "fundid", "fromdate") + " ORDER BY fromdate, trairecid";

        private const string TrailRates =
            @"SELECT * FROM brokeragerate WHERE istrail AND (@FundID::int IS NULL OR fundid = @FundID::int)
              ORDER BY fundid, effedate, mindays";

        /// <summary>
        /// The inward or outward transactions of a folio in a fund, before the period or in it.
        /// </summary>
        private static string FolioTransactions(bool inward, string period)
        {
            // Inward and outward are told apart by the trantype isinward flag. Inward rows take
            // the transaction's sale channel, else the folio's, and carry AdjUnits and
            // TranAdjUnits as zero columns. Outward rows carry only id, date and units.
            return inward
                ? @"SELECT t.tranid AS ""SrNo"", t.trantypeid AS ""TranTypeId"", t.trandate AS ""TranDate"",
                           COALESCE(t.salechanid, f.salechanid) AS ""SaleChanId"", s.channame AS ""SaleChanName"", t.units AS ""Units"",
                           0::numeric AS ""AdjUnits"", 0::numeric AS ""TranAdjUnits"", t.fundid AS ""FundID"", fu.amcid AS ""AMCID""
                    FROM " + LiveTransactions + @" t JOIN trantype tt ON tt.trantypeid = t.trantypeid JOIN folio f ON f.foliid = t.foliid
                    JOIN fund fu ON fu.fundid = t.fundid LEFT JOIN salechannel s ON s.salechanid = COALESCE(t.salechanid, f.salechanid)
                    WHERE tt.isinward AND t.foliid = @FoliId::int AND t.fundid = @FundId::int AND " + period + " ORDER BY t.trandate, t.tranid"
                : @"SELECT t.tranid AS ""SrNo"", t.trandate AS ""TranDate"", t.units AS ""Units""
                    FROM " + LiveTransactions + @" t JOIN trantype tt ON tt.trantypeid = t.trantypeid
                    WHERE NOT tt.isinward AND t.foliid = @FoliId::int AND t.fundid = @FundId::int AND " + period + " ORDER BY t.trandate, t.tranid";
        }

        /// <summary>
        /// BeforePeriod is strictly before FromDate, while InPeriod includes both ends. A
        /// transaction on FromDate therefore falls in the period and not before it, and none lands
        /// in both.
        /// </summary>
        private const string BeforePeriod = "t.trandate < @FromDate::timestamp";
        private const string InPeriod = "t.trandate >= @FromDate::timestamp AND t.trandate <= @ToDate::timestamp";

        /// <summary>
        /// The factories build keys as the area prefix plus the selector's name, so each name
        /// registered here must match that spelling.
        /// </summary>
        private static void AddBrokerage()
        {
            // GetData lists sale channels with their TDS percent. Details return upfront payables
            // in the period, then holdings per folio, fund and sale channel up to ToDate, with the
            // latest NAV on or before ToDate and the trail columns left NULL. GetCommissionRate
            // treats a missing maxdays as 2147483647. GetDailyNAV starts at the last NAV before
            // FromDate, else at FromDate. Example: with NAVs on days 7, 8 and 11 and FromDate day
            // 10, it returns days 8 and 11.
            Add("MF.BrokTdsVoucherDAL", new SelectorSql
            {
                GetData = @"SELECT salechanid AS ""SaleChanID"", channame AS ""ChanName"", chanshorname AS ""ChanShorName"",
                                   tdsperc AS ""TDSPerc"" FROM salechannel ORDER BY salechanid",
                Details = Tables(
                    T("REUpfrontPayableTable",
                      @"SELECT x.upfrpayaid, x.salechanid AS ""SaleChanID"", t.foliid AS ""FoliID"", t.fundid AS ""FundID"",
                               t.trandate AS ""TranDate"", x.brokamount AS ""BrokAmount""
                        FROM upfrontpayable x JOIN mftransaction t ON t.tranid = x.tranid
                        WHERE t.trandate >= @FromDate::timestamp AND t.trandate <= @ToDate::timestamp ORDER BY t.trandate"),
                    T("RETrailPayableTable",
                      @"SELECT f.foliid AS ""FoliID"", f.folinumb AS ""FoliNumb"", a.amcid AS ""AMCId"", a.amcname AS ""AMCName"",
                               fu.fundid AS ""FundId"", fu.fundname AS ""FundName"", s.salechanid AS ""SaleChanID"", s.channame AS ""ChanName"",
                               s.chanshorname AS ""ChanShorName"", f.investorname AS ""Investor"", h.units AS ""Units"",
                               (SELECT n.nav FROM nav n WHERE n.fundid = fu.fundid AND n.navdate <= @ToDate::timestamp
                                ORDER BY n.navdate DESC LIMIT 1) AS ""NAV"",
                               NULL::timestamp AS ""TranDate"", NULL::numeric AS ""TrailUnit"", NULL::int AS ""TrailFor"",
                               NULL::int AS ""UnitsAgeDays"", NULL::numeric AS ""CommRate"", NULL::numeric AS ""CommAmount""
                        FROM (SELECT t.foliid, t.fundid, COALESCE(t.salechanid, f.salechanid) AS salechanid, SUM(" + SignedUnits + @") AS units"
                              + HoldingJoins + @"WHERE t.trandate <= @ToDate::timestamp
                              GROUP BY t.foliid, t.fundid, COALESCE(t.salechanid, f.salechanid)) h
                        JOIN folio f ON f.foliid = h.foliid JOIN fund fu ON fu.fundid = h.fundid JOIN amc a ON a.amcid = fu.amcid
                        JOIN salechannel s ON s.salechanid = h.salechanid ORDER BY f.foliid, fu.fundid, s.salechanid")),
                Process = new Dictionary<string, NamedSql[]>
                {
                    ["GetCommissionRate"] = Tables(T("CommissionRate",
                        @"SELECT brokrate AS ""BrokRate"" FROM brokeragerate
                          WHERE istrail AND fundid = @FundId::int AND (salechanid IS NULL OR salechanid = @SaleChanID::int)
                          AND (trantypeid IS NULL OR trantypeid = @TranTypeID::int)
                          AND @UnitDays::int BETWEEN COALESCE(mindays, 0) AND COALESCE(maxdays, 2147483647)
                          AND effedate <= @TranDate::timestamp
                          ORDER BY effedate DESC, salechanid NULLS LAST, trantypeid NULLS LAST LIMIT 1")),
                    ["GetInwardOutwardData"] = Tables(
                        T("InwardTable", FolioTransactions(true, BeforePeriod)),
                        T("OutwardTable", FolioTransactions(false, BeforePeriod)),
                        T("DailyInwardTable", FolioTransactions(true, InPeriod)),
                        T("DailyOutwardTable", FolioTransactions(false, InPeriod))),
                    ["GetDailyNAV"] = Tables(T("DailyNAV",
                        @"SELECT navdate AS ""NAVDate"", nav AS ""NAV"", NULL::numeric AS ""CNAV"" FROM nav
                          WHERE fundid = @FundID::int AND navdate <= @ToDate::timestamp
                          AND navdate >= COALESCE((SELECT MAX(navdate) FROM nav WHERE fundid = @FundID::int
                                                   AND navdate < @FromDate::timestamp), @FromDate::timestamp)
                          ORDER BY navdate"))
                }
            });

            // The Edit selectors come from Editable, given a read query, a data name and a table.
            // The Delete selectors below pair the same query, name and table directly.
            Add("MF.UpfrontBrokerageBatchEdit", Editable(UpfrontReceivable, "UBBatchEditDetailData", "upfrontreceivable"));
            // Reads the same upfront receivable rows as the batch edit but saves them as
            // UBReconcillationData. GetData names its table after the first save spec, so the
            // table read already carries that name.
            Add("MF.upFrontBrokerageReconcillation", new SelectorSql
            {
                GetData = UpfrontReceivable,
                Saves = Saves(S("UBReconcillationData", "upfrontreceivable"))
            });
            Add("MF.UpfrontPayableBatchEdit", Editable(UpfrontPayable, "UpfrontPayableData", "upfrontpayable"));
            Add("MF.UpfrontPayableBatchDelete", new SelectorSql { GetData = UpfrontPayable, Saves = Saves(S("UpfrontPayableData", "upfrontpayable")) });
            Add("MF.UpfrontReceivableBatchEdit", Editable(UpfrontReceivable, "UpfrontReceivableData", "upfrontreceivable"));
            Add("MF.UpfrontReceivableBatchDelete", new SelectorSql { GetData = UpfrontReceivable, Saves = Saves(S("UpfrontReceivableData", "upfrontreceivable")) });
            Add("MF.TRAILPAYABLEBATCHUPDATE", Editable(TrailPayable, "TrailPayableData", "trailpayable"));
            Add("MF.TRAILPAYABLEBATCHDELETE", new SelectorSql { GetData = TrailPayable, Saves = Saves(S("TrailPayableData", "trailpayable")) });
            Add("MF.TRAILRECEIVABLEBATCHUPDATE", Editable(TrailReceivable, "TrailReceivableData", "trailreceivable"));
            Add("MF.TRAILRECEIVABLEBATCHDELETE", new SelectorSql { GetData = TrailReceivable, Saves = Saves(S("TrailReceivableData", "trailreceivable")) });
            // istrail is set true in the save spec's Sets. TrailRates reads back only istrail
            // rows, and OfferedRate skips them.
            SelectorSql trailRates = Editable(TrailRates, "TrailBrokerageData", "brokeragerate");
            trailRates.Saves[0].Sets["istrail"] = true;
            Add("MF.TRAILBROKERAGE", trailRates);
            // Special rates use Filter on fromdate for both date bounds, like the trail batches.
            Add("MF.SPECIALBROKERAGE", new SelectorSql
            {
                GetData = "SELECT * FROM specialbrokerage WHERE " + Filter("amcid", "fundid", "fromdate") + " ORDER BY specbrokid",
                Saves = Saves(S("SpecialBrokerageData", "specialbrokerage"))
            });
            // A NULL @FoliID returns the nominees of every folio.
            Add("MF.ClientNominee", new SelectorSql
            {
                GetData = @"SELECT * FROM clientnominee WHERE @FoliID::int IS NULL OR foliid = @FoliID::int ORDER BY nomiid",
                Saves = Saves(S("ClientNomineeData", "clientnominee"))
            });
        }
    }
}
