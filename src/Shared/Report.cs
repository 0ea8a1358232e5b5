using System.Data;

namespace Bralerio.Shared.Report
{
    /// <summary>
    /// The parameters of a report or process run.
    /// </summary>
    public class ProcessParameters : DBParameters
    {
    }

    public interface IProcessReportDataEx
    {
        DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName);

        DataSet ProcessReportData(ProcessParameters processParameters);
    }
}
