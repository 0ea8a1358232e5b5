/*
 * Exposes saving, fetching, deleting and status updates of transaction applications, along with
 * automatic application code lookup and Excel data retrieval, by forwarding each call to an
 * ITransactionApplications data-access object. Every public method asks GetDALObject for a
 * data-access object built over the stored DataLib, makes exactly one call on it and returns that
 * call's result unchanged. The only state kept between calls is the DataLib handed to the
 * constructor, so the methods may be called in any order and any number of times. Exceptions from
 * the factory or the data layer are rethrown with throw;, which keeps their original stack trace.
 */
using System.Collections.Generic;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;



namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    public class TransactionApplicationsBL
    {

        /// <summary>
        /// Connection context given to every data-access factory this class creates; it is set only
        /// by the constructor and never replaced.
        /// </summary>
        private Bralerio.Shared.DataAccess.DataLib dataLibrary = null;

       
        #region Constructor

        /// <summary>
        /// TransactionApplicationsBL Constructor that takes DataLibrary parameter
        /// </summary>
        /// <param name="dataLib">DataLibrary object</param>
        public TransactionApplicationsBL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        // Save
        public Dictionary<string, object> SaveApplication(Dictionary<string, object> inputPara)
        {
            ITransactionApplications objTransactionApplicationsDAL = null;


            try
            {
                // SaveApplication takes object values, while the other methods take
                // string-to-string dictionaries. The dictionary is passed through untouched, so
                // its keys must be whatever the data layer works with.
                objTransactionApplicationsDAL = GetDALObject();
                return objTransactionApplicationsDAL.SaveApplication(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                objTransactionApplicationsDAL = null;
            }
        }

        public Dictionary<string, object> GetApplication(Dictionary<string, string> inputPara)
        {
            ITransactionApplications objTransactionApplicationsDAL = null;


            try
            {
                // Fetches application data for the values in inputPara; the result dictionary
                // comes straight from the data layer with nothing added or removed here.
                objTransactionApplicationsDAL = GetDALObject();
                return objTransactionApplicationsDAL.GetApplication(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                objTransactionApplicationsDAL = null;
            }
        }

        public Dictionary<string, object> DeleteApplication(Dictionary<string, string> inputPara)
        {
            ITransactionApplications objTransactionApplicationsDAL = null;


            try
            {
                // Deletion makes no checks of its own on inputPara before the data-layer call, and
                // neither do the other methods.
                objTransactionApplicationsDAL = GetDALObject();
                return objTransactionApplicationsDAL.DeleteApplication(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                objTransactionApplicationsDAL = null;
            }
        }

        public Dictionary<string, object> UpdateApplicationStatus(Dictionary<string, string> inputPara)
        {
            ITransactionApplications objTransactionApplicationsDAL = null;


            try
            {
                objTransactionApplicationsDAL = GetDALObject();
                return objTransactionApplicationsDAL.UpdateApplicationStatus(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                objTransactionApplicationsDAL = null;
            }
        }

        /// <summary>
        /// Builds a new MFMiscellaneousDALFactory over dataLibrary on every call and asks it for
        /// the transaction applications data access. Nothing is cached here, so the factory is
        /// consulted afresh for each public call.
        /// </summary>
        private ITransactionApplications GetDALObject()
        {
            ITransactionApplications objTransactionApplicationsDAL = null;
            MFMiscellaneousDALFactory objDALFactory = null;

            try
            {
                objDALFactory = new MFMiscellaneousDALFactory(dataLibrary);
                // TransactionApplications
                objTransactionApplicationsDAL = objDALFactory.GetTransactionApplicationsDAL();

                return objTransactionApplicationsDAL;
            }
            catch
            {
                throw;
            }
        }


        #endregion

        /// <summary>
        /// Method to get the automatic application code
        /// </summary>
        /// <returns></returns>
        public string GetAutoAppCode(string Branch, string AppType)
        {
            ITransactionApplications objTransactionApplicationsDAL = null;
            // Starts empty so the variable holds a value before the try. It is overwritten by the
            // data layer's result, and on an exception nothing is returned.
            string AutoAppCode=string.Empty;

			try
			{
                objTransactionApplicationsDAL = GetDALObject();
                // The code is produced by the data layer from Branch and AppType; this class
                // neither formats nor checks it.
                AutoAppCode= objTransactionApplicationsDAL.GetAutoAppCode(Branch, AppType);
				return AutoAppCode;
			}
			catch
			{
				throw;
			}
			finally
			{
                objTransactionApplicationsDAL = null;
			}
        }

        public Dictionary<string, object> GetExcelData(Dictionary<string, string> inputPara)
        {
            ITransactionApplications objTransactionApplicationsDAL = null;

            try
            {
                // As with the other methods, the only step is one data-layer call, and callers
                // receive exactly the dictionary the data layer builds.
                objTransactionApplicationsDAL = GetDALObject();
                return objTransactionApplicationsDAL.GetExcelData(inputPara);
            }
            catch
            {
                throw;
            }
            finally
            {
                objTransactionApplicationsDAL = null;
            }
        }
    }
    
}
