#region NAMESPACE
using System;
using System.Linq;
using System.Data;
using Bralerio.AppServices.Exception;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF;
using Bralerio.Shared.Report;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold;


#endregion
namespace Bralerio.AppServices.BusinessLogic.VMGold.MF
{
    /// <summary>
    /// ADDED: 26 Jun-2008, Intial Version
    /// Class for business logic of Fund_BenchmarkDetail Report: Masters inside the Mutual Fund/Miscellaneous Module
    /// </summary>
   public class FundBenchmarkDetailBLMI
    {
        /// <summary>
        /// DataLibrary
        /// </summary>
        DataLib dataLibrary = null;
        /// <summary>
        /// Interface Reference
        /// </summary>
        IProcessReportDataEx iprocessReportDataEx = null;

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        /// <param name="datalib"></param>
        public FundBenchmarkDetailBLMI(DataLib datalib)
        {
            // Only the DataLib is kept here. The report DAL is created on first use by
            // CreateDALInstance.
            this.dataLibrary = datalib;
        }
        /// <summary>
        /// Process a dataset
        /// CALLED BY: Extern
        /// </summary>
        /// <param name="processParameters"></param>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public DataSet ProcessData(ProcessParameters processParameters, string methodName)
        {
            // CreateDALInstance must run before the DAL call, because the field starts out null
            // and is filled only there.
            try
            {
                CreateDALInstance();
                // methodName is passed through unchanged, so the DAL alone decides which report
                // routine it names.
                return this.iprocessReportDataEx.ProcessReportDataEx(processParameters, methodName);
            }
            catch (AppServices.Exception.Exception)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Creates an instance  of Dashboard  IProcessReportData from the DAL factory
        /// </summary>
        private void CreateDALInstance()
        {
            try
            {
                // The DAL is created once per object and reused on later calls. It is not rebuilt
                // if the DataLib changes afterwards.
                if (this.iprocessReportDataEx == null)
                {
                    // Comes from the MI factory's static method with the FUNDBENCHMARKDETAIL
                    // selector, not from an MFMiscellaneousDALFactory instance.
                    this.iprocessReportDataEx = MIMiscellaneousDALFactoryMI.GetDashBoardDALEx(this.dataLibrary,
                        MIMiscellaneous.FUNDBENCHMARKDETAIL);
                }
            }
            catch (AppServices.Exception.Exception)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
