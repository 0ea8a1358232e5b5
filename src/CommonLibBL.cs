using System;
using System.Data;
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

        public DataTable GetHoliday()
        {
            throw new NotImplementedException();
        }

        public DataTable GetNextDayNAV(int fundId, DateTime navDate)
        {
            throw new NotImplementedException();
        }

        public double GetNAV(int fundId, DateTime navDate, int days)
        {
            throw new NotImplementedException();
        }

        public decimal GetSTT(int sttType, DateTime transactionDate, decimal currentSTT)
        {
            throw new NotImplementedException();
        }

        public DataTable CalculateFIFO(int foliId, int fundId, DateTime transactionDate, decimal cbUnits, int fundCateId)
        {
            throw new NotImplementedException();
        }

        public decimal GetAVGCost(int foliId, int fundId, DateTime transactionDate)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The upfront brokerage rate in force on the date for the fund, transaction type,
        /// brokerage source and amount slab: BrokerageRate and CalculateOn (0 and 0 when none).
        /// </summary>
        public DBParameters GetBrokerageOffered(DateTime tranDate, int fundId, int tranTypeId, decimal investedAmount,
            decimal units, int brokFrom, int brokFromId, int foliId)
        {
            DBParameters parameters = new DBParameters();
            parameters.Add(new DBParameter("TranDate", tranDate));
            parameters.Add(new DBParameter("FundID", fundId));
            parameters.Add(new DBParameter("TranTypeID", tranTypeId));
            parameters.Add(new DBParameter("Amount", investedAmount));
            parameters.Add(new DBParameter("BrokFrom", brokFrom));
            parameters.Add(new DBParameter("BrokFromID", brokFromId));
            DataTable rate = Process(parameters, "GetBrokerageOffered");
            DBParameters offered = new DBParameters();
            offered.Add(new DBParameter("BrokerageRate", rate.Rows.Count > 0 ? rate.Rows[0]["BrokerageRate"] : 0));
            offered.Add(new DBParameter("CalculateOn", rate.Rows.Count > 0 ? DBLibrary.IsNull(rate.Rows[0]["CalculateOn"], typeof(short), 0) : 0));
            return offered;
        }

        public DataTable GetSIPTranscations(MFDEMasters masterType, DataTable masterData, DateTime fromDate, DateTime endDate,
            ProgressTask progressTask, bool showTranscAndMaster)
        {
            throw new NotImplementedException();
        }

        public DataSet GetSTPTranscations(MFDEMasters masterType, DataTable masterData, DateTime fromDate, DateTime endDate,
            ProgressTask progressTask, bool showTranscAndMaster)
        {
            throw new NotImplementedException();
        }

        private DataTable Process(DBParameters parameters, string name)
        {
            IMFMiscellaneousDALExtended dal = new MFMiscellaneousDALFactory(dataLibrary)
                .GetMFMiscellaneousDALExtended(MFMiscellaneous.CommonLib);
            return dal.ProcessData(parameters, name).Tables[0];
        }
    }
}
