/*
 * Passes relationship activity saves, lookups, deletions, per-user listings and dismissals to an
 * IMFRelActivity object from MFMiscellaneousDALFactory.GetMFRelActivity. Every public method calls
 * GetDALObject, which builds a factory from the stored DataLib and returns a new IMFRelActivity.
 * The method then forwards its arguments and returns the result unchanged. Saves take a dictionary
 * of object values, while gets and deletes take string values, and all three return a dictionary
 * of objects from the DAL. Exceptions are rethrown unchanged.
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
    public class MFRelActivityBL
    {
        DataLib dataLibrary = null;
        public MFRelActivityBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public Dictionary<string, object> SaveRelActivity(Dictionary<string, object> inputPara)
        {
            IMFRelActivity Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // The returned dictionary comes straight from the DAL; its keys are set there, not
                // here.
                return Idal.SaveRelActivity(inputPara);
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

        public Dictionary<string, object> GetRelActivity(Dictionary<string, string> inputPara)
        {
            IMFRelActivity Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Input values are strings here, unlike the object values SaveRelActivity takes.
                return Idal.GetRelActivity(inputPara);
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

        public Dictionary<string, object> DeleteRelActivity(Dictionary<string, string> inputPara)
        {
            IMFRelActivity Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Delete uses the same string-valued input shape as GetRelActivity and returns the
                // DAL's dictionary.
                return Idal.DeleteRelActivity(inputPara);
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


        private IMFRelActivity GetDALObject()
        {
            IMFRelActivity ImfDal = null;
            MFMiscellaneousDALFactory dalFactory = null;

            try
            {
                dalFactory = new MFMiscellaneousDALFactory(this.dataLibrary);
                // No selector is passed because GetMFRelActivity fixes the DAL type; the object is
                // returned from inside the try block.
                ImfDal = dalFactory.GetMFRelActivity();
                return ImfDal;
            }
            catch
            {
                throw;
            }
        }

        //Added to identify RM relationship Activities
        public DataTable GetRMActivity(object userid)
        {
            IMFRelActivity Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // userid is an object passed through as is, so the DAL decides which forms of id
                // it accepts.
                return Idal.GetRMActivity(userid);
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

        //Added to identify RM relationship Activities
        public bool DismissActivity(object RelactID, int Status)
        {
            IMFRelActivity Idal = null;
            try
            {
                Idal = this.GetDALObject();
                // Status is forwarded as an int whose values are interpreted by the DAL, and the
                // bool returned is its result.
                return Idal.DismissActivity(RelactID, Status);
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
