/*
 * Runs the fund performance detail report through an IProcessReportDataEx object from
 * MIMiscellaneousDALFactoryMI, selected with FUNDPERFORMANCEDETAIL. Both ProcessData overloads
 * first call CreateDALInstance, which creates that object on first use and keeps it in a field, so
 * later calls on the same instance reuse it. The overload with a method name calls
 * ProcessReportDataEx; the other calls ProcessReportData. Application exceptions are thrown again,
 * while any other exception is wrapped in the application Exception type with a fixed prefix
 * naming the method, the original message and the original as inner exception.
 */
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
    /// Class for business logic of Fund_FundPerformanceDetail Report: MIS
    /// </summary>
    public class FundPerformanceDetailBLMI
    {
        /// <summary>
        /// Interface Reference
        /// </summary>
        IProcessReportDataEx iprocessReportDataEx = null;

        /// <summary>
        /// DataLibrary
        /// </summary>       
        DataLib dataLibrary = null;

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public FundPerformanceDetailBLMI()
        {
        }


        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        /// <param name="dataLib"></param>
        public FundPerformanceDetailBLMI(DataLib dataLib)
        {
            // The parameterless constructor skips this line and leaves dataLibrary null, and that
            // null is what the factory then receives in CreateDALInstance.
            this.dataLibrary = dataLib;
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
            try
            {
                // Must run before the next line, which calls through the cached field.
                CreateDALInstance();
                return this.iprocessReportDataEx.ProcessReportDataEx(processParameters, methodName);
            }
            catch (AppServices.Exception.Exception appEx)
            {
                throw appEx;
            }
            catch (System.Exception ex)
            {
                // Example: a DAL failure with message "timeout" arrives as an application
                // exception whose message is the fixed prefix and method name followed by
                // "timeout", with the original kept as InnerException.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in " +
                    "Bralerio.AppServices.BusinessLogic.VMGold.MI.FundPerformanceDetailBL.ProcessData() "
                    + ex.Message, ex);
            }
        }
        /// <summary>
        /// Process a dataset
        /// CALLED BY: Extern
        /// </summary>
        /// <param name="processParameters"></param>
        /// <returns></returns>
        public DataSet ProcessData(ProcessParameters processParameters)
        {
            try
            {
                CreateDALInstance();
                // This overload sends no method name and calls ProcessReportData instead of
                // ProcessReportDataEx, on the same cached object.
                return this.iprocessReportDataEx.ProcessReportData(processParameters);
            }
            catch (AppServices.Exception.Exception appEx)
            {
                throw appEx;
            }
            catch (System.Exception ex)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in " +
                    "Bralerio.AppServices.BusinessLogic.VMGold.MI.FundPerformanceDetailBL.ProcessData() "
                    + ex.Message, ex);
            }
        }


        /// <summary>
        /// Creates an instance  of Dashboard  IProcessReportData from the DAL factory
        /// </summary>
        private void CreateDALInstance()
        {
            try
            {
                // Only a null field triggers creation; if the factory returns null, the field
                // stays null and the next call asks the factory again.
                if (this.iprocessReportDataEx == null)
                {
                    this.iprocessReportDataEx = MIMiscellaneousDALFactoryMI.GetDashBoardDALEx(this.dataLibrary,
                        MIMiscellaneous.FUNDPERFORMANCEDETAIL);
                }
            }
            catch (AppServices.Exception.Exception appEx)
            {
                throw appEx;
            }
            catch (System.Exception ex)
            {
                // A failure wrapped here is already an application exception, so the first catch
                // in ProcessData rethrows it rather than wrapping it a second time.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in " +
                    "Bralerio.AppServices.BusinessLogic.VMGold.MI.FundPerformanceDetailBL.CreateDALInstance() "
                    + ex.Message, ex);
            }
        }
    }


}
