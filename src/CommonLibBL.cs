using System;
using System.Data;
using System.Linq;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;

namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// The lookups and computations that several BL classes share: holidays, NAVs, STT, FIFO
    /// lots, average cost, offered brokerage and the SIP/STP instalments due.
    /// </summary>
    public class CommonLibBL
    {
        DataLib dataLibrary = null;

        public CommonLibBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// Every holiday: HoliDate, and FundID (empty for a holiday of all funds).
        /// </summary>
        public DataTable GetHoliday()
        {
            return Process(new DBParameters(), "GetHoliday");
        }

        /// <summary>
        /// The fund's first NAV row (NAV, NAVDate) on or after the date.
        /// </summary>
        public DataTable GetNextDayNAV(int fundId, DateTime navDate)
        {
            return Process(Parameters("FundID", fundId, "NAVDate", navDate), "GetNextDayNAV");
        }

        /// <summary>
        /// The fund's NAV on the day the given days before the date, or the latest before it; 0
        /// when there is none.
        /// </summary>
        public double GetNAV(int fundId, DateTime navDate, int days)
        {
            DataTable nav = Process(Parameters("FundID", fundId, "NAVDate", navDate, "Days", days), "GetNAV");
            return nav.Rows.Count > 0 ? Convert.ToDouble(nav.Rows[0]["NAV"]) : 0;
        }

        /// <summary>
        /// The STT rate of the kind (1 = dividend) in force on the date; the current rate when none
        /// is set.
        /// </summary>
        public decimal GetSTT(int sttType, DateTime transactionDate, decimal currentSTT)
        {
            DataTable stt = Process(Parameters("STTType", sttType, "TranDate", transactionDate), "GetSTT");
            return stt.Rows.Count > 0 ? Convert.ToDecimal(stt.Rows[0]["STTRate"]) : currentSTT;
        }

        /// <summary>
        /// The folio's inward lots in the fund up to the date with the units still held: the
        /// outward units up to the date take the oldest lots first. Units and Amount of a lot are
        /// what remains of it; used-up lots are left out. The lots come from the folio's own
        /// transactions, so the closing balance and fund category are not needed to find them.
        /// </summary>
        public DataTable CalculateFIFO(int foliId, int fundId, DateTime transactionDate, decimal cbUnits, int fundCateId)
        {
            DataSet lots = Lots(foliId, fundId, transactionDate);
            DataTable inward = lots.Tables["InwardLots"];
            decimal outward = Convert.ToDecimal(lots.Tables["OutwardUnits"].Rows[0]["Units"]);
            foreach (DataRow lot in inward.Rows)
            {
                decimal units = Convert.ToDecimal(lot["Units"]);
                decimal used = Math.Min(units, outward);
                outward -= used;
                if (units - used <= 0)
                {
                    lot.Delete();
                    continue;
                }
                lot["Amount"] = Convert.ToDecimal(lot["Amount"]) * (units - used) / units;
                lot["Units"] = units - used;
            }
            inward.AcceptChanges();
            return inward;
        }

        /// <summary>
        /// The average cost per unit of the units held on the date: what the held FIFO lots cost
        /// over their units; 0 when none are held.
        /// </summary>
        public decimal GetAVGCost(int foliId, int fundId, DateTime transactionDate)
        {
            DataTable held = CalculateFIFO(foliId, fundId, transactionDate, 0, 0);
            decimal units = Convert.ToDecimal(DBLibrary.IsNull(held.Compute("SUM(Units)", ""), typeof(decimal)));
            return units != 0 ? Convert.ToDecimal(held.Compute("SUM(Amount)", "")) / units : 0;
        }

        /// <summary>
        /// The upfront brokerage rate in force on the date for the fund, transaction type,
        /// brokerage source and amount slab: BrokerageRate and CalculateOn (0 and 0 when none).
        /// </summary>
        public DBParameters GetBrokerageOffered(DateTime tranDate, int fundId, int tranTypeId, decimal investedAmount,
            decimal units, int brokFrom, int brokFromId, int foliId)
        {
            DataTable rate = Process(Parameters("TranDate", tranDate, "FundID", fundId, "TranTypeID", tranTypeId,
                "Amount", investedAmount, "BrokFrom", brokFrom, "BrokFromID", brokFromId), "GetBrokerageOffered");
            DBParameters offered = new DBParameters();
            offered.Add(new DBParameter("BrokerageRate", rate.Rows.Count > 0 ? rate.Rows[0]["BrokerageRate"] : 0));
            offered.Add(new DBParameter("CalculateOn", rate.Rows.Count > 0 ? DBLibrary.IsNull(rate.Rows[0]["CalculateOn"], typeof(short), 0) : 0));
            return offered;
        }

        /// <summary>
        /// The SIP transactions due in the period, in a table named TransactionDetailData.
        /// </summary>
        public DataTable GetSIPTranscations(MFDEMasters masterType, DataTable masterData, DateTime fromDate, DateTime endDate,
            ProgressTask progressTask, bool showTranscAndMaster)
        {
            return Instalments(masterType, masterData, fromDate, endDate, progressTask);
        }

        /// <summary>
        /// The STP transactions due in the period (out of the source fund, into the target fund),
        /// as the table TransactionDetailData of the returned set.
        /// </summary>
        public DataSet GetSTPTranscations(MFDEMasters masterType, DataTable masterData, DateTime fromDate, DateTime endDate,
            ProgressTask progressTask, bool showTranscAndMaster)
        {
            DataSet result = new DataSet();
            result.Tables.Add(Instalments(masterType, masterData, fromDate, endDate, progressTask));
            return result;
        }

        /// <summary>
        /// One transaction row per instalment of each master row due in the period (on its
        /// InstDay, or the month's last day when shorter), moved to the first day open for every
        /// fund of the instalment, with units from that day's NAV. Instalments already posted, and
        /// those whose day has no NAV yet for a fund, are left out. The progress counts the master
        /// rows done. The rows are accepted, to be inserted whole.
        /// </summary>
        private DataTable Instalments(MFDEMasters masterType, DataTable masterData, DateTime fromDate, DateTime endDate,
            ProgressTask progressTask)
        {
            string key = masterType == MFDEMasters.SIP ? "SIPID" : "STPID";
            DataTable holidays = GetHoliday();
            NextExecutionDate nextExecutionDate = new NextExecutionDate(dataLibrary);
            DataTable transactions = new DataTable("TransactionDetailData");
            transactions.Columns.Add(key, typeof(int));
            transactions.Columns.Add("FoliID", typeof(int));
            transactions.Columns.Add("FundID", typeof(int));
            transactions.Columns.Add("TranTypeID", typeof(int));
            transactions.Columns.Add("DueDate", typeof(DateTime));
            transactions.Columns.Add("TranDate", typeof(DateTime));
            transactions.Columns.Add("Amount", typeof(decimal));
            transactions.Columns.Add("NAV", typeof(decimal));
            transactions.Columns.Add("Units", typeof(decimal));
            if (progressTask != null)
            {
                progressTask.Total = masterData.Rows.Count;
                progressTask.Done = 0;
            }
            foreach (DataRow master in masterData.Rows)
            {
                DataTable posted = Process(Parameters(key, master[key]), "GetPostedInstalments");
                DateTime month = new DateTime(fromDate.Year, fromDate.Month, 1);
                for (; month <= endDate; month = month.AddMonths(1))
                {
                    int day = Math.Min(Convert.ToInt32(master["InstDay"]), DateTime.DaysInMonth(month.Year, month.Month));
                    DateTime dueDate = month.AddDays(day - 1);
                    if (dueDate < fromDate || dueDate > endDate || dueDate < Convert.ToDateTime(master["StartDate"])
                        || (master["EndDate"] != DBNull.Value && dueDate > Convert.ToDateTime(master["EndDate"]))
                        || posted.Rows.Cast<DataRow>().Any(row => Convert.ToDateTime(row["DueDate"]) == dueDate))
                    {
                        continue;
                    }
                    if (masterType == MFDEMasters.SIP)
                    {
                        AddInstalment(transactions, master, key, new[] { Convert.ToInt32(master["FundID"]) }, new[] { 6 }, dueDate, holidays, nextExecutionDate);
                    }
                    else
                    {
                        AddInstalment(transactions, master, key, new[] { Convert.ToInt32(master["FromFundID"]), Convert.ToInt32(master["ToFundID"]) },
                            new[] { 8, 7 }, dueDate, holidays, nextExecutionDate);
                    }
                }
                if (progressTask != null)
                {
                    progressTask.Done++;
                }
            }
            transactions.AcceptChanges();
            return transactions;
        }

        /// <summary>
        /// Adds one row per fund of the instalment (its transaction type beside it), all on the
        /// first day from the due date open for every fund; none while a fund has no NAV that day.
        /// </summary>
        private void AddInstalment(DataTable transactions, DataRow master, string key, int[] fundIds, int[] tranTypeIds, DateTime dueDate,
            DataTable holidays, NextExecutionDate nextExecutionDate)
        {
            DateTime tranDate = dueDate, checkedDate;
            do
            {
                checkedDate = tranDate;
                foreach (int fundId in fundIds)
                {
                    tranDate = nextExecutionDate.CheckDate(tranDate, fundId, holidays, true);
                }
            }
            while (tranDate != checkedDate);
            decimal amount = Convert.ToDecimal(master["Amount"]);
            DataTable[] navs = fundIds.Select(fundId => GetNextDayNAV(fundId, tranDate)).ToArray();
            if (navs.Any(nav => nav.Rows.Count == 0 || Convert.ToDateTime(nav.Rows[0]["NAVDate"]) != tranDate))
            {
                return;
            }
            for (int i = 0; i < fundIds.Length; i++)
            {
                decimal nav = Convert.ToDecimal(navs[i].Rows[0]["NAV"]);
                transactions.Rows.Add(master[key], master["FoliID"], fundIds[i], tranTypeIds[i], dueDate, tranDate, amount, nav,
                    Math.Round(amount / nav, 3));
            }
        }

        private DataSet Lots(int foliId, int fundId, DateTime transactionDate)
        {
            return CreateDALInstance().ProcessData(Parameters("FoliID", foliId, "FundID", fundId, "TranDate", transactionDate), "GetInwardLots");
        }

        private DataTable Process(DBParameters parameters, string name)
        {
            return CreateDALInstance().ProcessData(parameters, name).Tables[0];
        }

        private IMFMiscellaneousDALExtended CreateDALInstance()
        {
            return new MFMiscellaneousDALFactory(dataLibrary).GetMFMiscellaneousDALExtended(MFMiscellaneous.CommonLib);
        }

        private static DBParameters Parameters(params object[] nameValues)
        {
            DBParameters parameters = new DBParameters();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                parameters.Add(new DBParameter((string)nameValues[i], nameValues[i + 1]));
            }
            return parameters;
        }
    }
}
