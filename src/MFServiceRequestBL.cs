/*
 * Acts as the service layer for service requests, their types and documents, inward and outward
 * registers, active customer lists and dashboard data, handing every call to an IMFServiceRequest
 * object. Each public method calls GetDALObject, which builds a MFMiscellaneousDALFactory from the
 * stored DataLib and asks it for a new IMFServiceRequest. The method then forwards its arguments
 * in the same order and returns the result unchanged. No DAL object survives a call, so calls can
 * be made in any order. Catch blocks only rethrow, so factory or DAL errors reach the caller as
 * thrown.
 */
#region NameSpace
using System.Collections.Generic;
using System.Data;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;
#endregion
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class MFServiceRequestBL
    {
        /// <summary>
        /// The only state the class holds; every GetDALObject call builds its factory from it.
        /// </summary>
        DataLib dataLibrary = null;
        public MFServiceRequestBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public Dictionary<string, object> SaveServiceRequest(Dictionary<string, object> inputPara)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Takes object values so non-string data can be saved; the reply dictionary is
                // filled by the DAL.
                return Idal.SaveServiceRequest(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public Dictionary<string, object> GetServiceRequest(Dictionary<string, string> inputPara)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Lookups take string values only, unlike the save call above.
                return Idal.GetServiceRequest(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public DataTable GetServReqDashBoardData(string RequTyp, string Status,string DueStat ,string Branch, int OverDueIn, string Fromdate, string Todate, int RMId)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // All eight filters are passed positionally with no check; two same-typed strings
                // such as Fromdate and Todate could be swapped without the compiler noticing.
                return Idal.GetServReqDashBoardData(RequTyp, Status, DueStat, Branch, OverDueIn, Fromdate, Todate, RMId);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public DataTable GetActiveCustomerList(int isExport, DataTable dtParam)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // isExport is an int rather than a bool and dtParam a DataTable of parameters;
                // both reach the DAL unchanged.
                return Idal.GetActiveCustomerList(isExport, dtParam);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public DataSet GetCustomersList(int isExport, DataTable dtParam)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Takes the same inputs as GetActiveCustomerList, but the DAL returns a DataSet,
                // so more than one table can come back.
                return Idal.GetCustomersList(isExport, dtParam);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public DataTable GetServReqDashBoardDocuPendList(string RequTyp)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Only the request type is sent; the DAL builds the pending-document list from it.
                return Idal.GetServReqDashBoardDocuPendList(RequTyp);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public DataTable GetRequestType(int RequTypeID)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // RequTypeID is an int passed as is; what an unknown id yields is up to the DAL.
                return Idal.GetRequestType(RequTypeID);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public DataTable GetUMInwardRegisterDeat(string Id)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // The id arrives as a string and is not parsed here.
                return Idal.GetUMInwardRegisterDeat(Id);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        /// <summary>
        /// Partial deletion with asset filters
        /// </summary>
        /// <param name="membID"></param>
        /// <param name="custType"></param>
        /// <param name="isDeleteAll"></param>
        /// <param name="AssetFilters"></param>
        /// <returns></returns>
        public bool DeleteActiveCustomer(string membID, string custType, bool isDeleteAll, string AssetFilters)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // isDeleteAll and AssetFilters are both forwarded. The DAL decides how they
                // combine, and the bool returned is its result.
                return Idal.DeleteActiveCustomer(membID, custType, isDeleteAll, AssetFilters);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public DataTable GetUMOutwardRegisterDeat(string Id)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Outward counterpart of GetUMInwardRegisterDeat, with the same string id
                // handling.
                return Idal.GetUMOutwardRegisterDeat(Id);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public DataTable GetSendertype(string prefixText, string type)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // prefixText and type go to the DAL unchanged; no trimming or length check happens
                // here.
                return Idal.GetSendertype(prefixText, type);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public bool SaveInwardReg(DataTable dtInward)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // dtInward is passed whole; the bool returned is the DAL's.
                return Idal.SaveInwardReg(dtInward);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public bool SaveOutwardReg(DataTable dtOutward)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Follows the same pattern as SaveInwardReg, for outward register rows.
                return Idal.SaveOutwardReg(dtOutward);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public Dictionary<string, object> DeleteServiceRequest(Dictionary<string, string> inputPara)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // This method and the two register deletes below share the string-dictionary input
                // and the object-dictionary result shape.
                return Idal.DeleteServiceRequest(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public Dictionary<string, object> DeleteInwardRegister(Dictionary<string, string> inputPara)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                return Idal.DeleteInwardRegister(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public Dictionary<string, object> DeleteOutwardRegister(Dictionary<string, string> inputPara)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                return Idal.DeleteOutwardRegister(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public Dictionary<string, object> UpdateServiceRequestStatus(Dictionary<string, string> inputPara)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Status change input is a string dictionary as well; the result dictionary comes
                // from the DAL.
                return Idal.UpdateServiceRequestStatus(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        private IMFServiceRequest GetDALObject()
        {
            IMFServiceRequest ImfDal = null;
            MFMiscellaneousDALFactory dalFactory = null;

            try
            {
                dalFactory = new MFMiscellaneousDALFactory(this.dataLibrary);
                // GetMFServiceRequest takes no selector, and the object is returned from inside
                // the try block.
                ImfDal = dalFactory.GetMFServiceRequest();
                return ImfDal;
            }
            catch
            {
                throw;
            }
        }

        public string GetAutoRefCode(string Branch, string RequType)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // The reference code comes from the DAL for the given branch and request type;
                // nothing here formats or caches it.
                return Idal.GetAutoRefCode(Branch, RequType);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public Dictionary<string, object> GetServRequDoc(string ServRequSLAID, int DocuID)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // ServRequSLAID is a string and DocuID an int, forwarded in that order.
                return Idal.GetServRequDoc(ServRequSLAID, DocuID);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public bool SaveRequestType(DataTable RequTypeData)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Request type rows are saved as a whole DataTable, and the DAL's bool is
                // returned.
                return Idal.SaveRequestType(RequTypeData);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public bool SaveRequestDocument(DataTable RequDoc)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Document rows are saved the same way as request types.
                return Idal.SaveRequestDocument(RequDoc);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public DataTable GetBranchName()
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Takes no input; the branch list is whatever the DAL returns.
                return Idal.GetBranchName();
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public bool DeleteRequType(object ServRequID)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // The id is an object, so whatever value the DAL accepts may be passed.
                return Idal.DeleteRequType(ServRequID);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public bool DeleteServRequDoc(object DocuID)
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // DocuID is likewise an object handed on unchanged.
                return Idal.DeleteServRequDoc(DocuID);
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }

        public DataTable GetServRemarks()
        {
            IMFServiceRequest Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Takes no parameters and returns the DAL's remarks table.
                return Idal.GetServRemarks();
            }
            catch
            {
                throw;
            }
            finally
            {
                Idal = null;
            }
        }
    }
}
