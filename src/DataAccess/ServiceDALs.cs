using System;
using System.Collections.Generic;
using System.Data;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    public class MFServiceRequestDAL : IMFServiceRequest
    {
        private readonly DataLib dataLibrary;

        public MFServiceRequestDAL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public Dictionary<string, object> SaveServiceRequest(Dictionary<string, object> inputPara)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> GetServiceRequest(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }

        public DataTable GetServReqDashBoardData(string RequTyp, string Status, string DueStat, string Branch, int OverDueIn, string Fromdate, string Todate, int RMId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetActiveCustomerList(int isExport, DataTable dtParam)
        {
            throw new NotImplementedException();
        }

        public DataSet GetCustomersList(int isExport, DataTable dtParam)
        {
            throw new NotImplementedException();
        }

        public DataTable GetServReqDashBoardDocuPendList(string RequTyp)
        {
            throw new NotImplementedException();
        }

        public DataTable GetRequestType(int RequTypeID)
        {
            throw new NotImplementedException();
        }

        public DataTable GetUMInwardRegisterDeat(string Id)
        {
            throw new NotImplementedException();
        }

        public bool DeleteActiveCustomer(string membID, string custType, bool isDeleteAll, string AssetFilters)
        {
            throw new NotImplementedException();
        }

        public DataTable GetUMOutwardRegisterDeat(string Id)
        {
            throw new NotImplementedException();
        }

        public DataTable GetSendertype(string prefixText, string type)
        {
            throw new NotImplementedException();
        }

        public bool SaveInwardReg(DataTable dtInward)
        {
            throw new NotImplementedException();
        }

        public bool SaveOutwardReg(DataTable dtOutward)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> DeleteServiceRequest(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> DeleteInwardRegister(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> DeleteOutwardRegister(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> UpdateServiceRequestStatus(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }

        public string GetAutoRefCode(string Branch, string RequType)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> GetServRequDoc(string ServRequSLAID, int DocuID)
        {
            throw new NotImplementedException();
        }

        public bool SaveRequestType(DataTable RequTypeData)
        {
            throw new NotImplementedException();
        }

        public bool SaveRequestDocument(DataTable RequDoc)
        {
            throw new NotImplementedException();
        }

        public DataTable GetBranchName()
        {
            throw new NotImplementedException();
        }

        public bool DeleteRequType(object ServRequID)
        {
            throw new NotImplementedException();
        }

        public bool DeleteServRequDoc(object DocuID)
        {
            throw new NotImplementedException();
        }

        public DataTable GetServRemarks()
        {
            throw new NotImplementedException();
        }
    }

    public class MFRelActivityDAL : IMFRelActivity
    {
        private readonly DataLib dataLibrary;

        public MFRelActivityDAL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public Dictionary<string, object> SaveRelActivity(Dictionary<string, object> inputPara)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> GetRelActivity(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> DeleteRelActivity(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }

        public DataTable GetRMActivity(object userid)
        {
            throw new NotImplementedException();
        }

        public bool DismissActivity(object RelactID, int Status)
        {
            throw new NotImplementedException();
        }
    }

    public class TransactionApplicationsDAL : ITransactionApplications
    {
        private readonly DataLib dataLibrary;

        public TransactionApplicationsDAL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public Dictionary<string, object> SaveApplication(Dictionary<string, object> inputPara)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> GetApplication(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> DeleteApplication(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> UpdateApplicationStatus(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }

        public string GetAutoAppCode(string Branch, string AppType)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> GetExcelData(Dictionary<string, string> inputPara)
        {
            throw new NotImplementedException();
        }
    }
}
