/*
 * Hands out the data access objects of the MF and MI areas, all built on one DataLib. Each
 * miscellaneous, brokerage and MI getter builds a MiscellaneousDAL keyed by the area prefix joined
 * to the selector's name, so one class serves them all behind different interfaces. The other
 * getters build their own DAL classes.
 */
using Bralerio.AppServices.DataAccess.DAL.VMGold.MF;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.DataAccess.DALFactory.VMGold.MF
{
    public class MFMiscellaneousDALFactory
    {
        private readonly DataLib dataLibrary;

        public MFMiscellaneousDALFactory(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public IMFMiscellaneousDAL GetMFMiscellaneousDAL(MFMiscellaneous selector)
        {
            // Joining an enum to a string gives its member name, so MFMiscellaneous.CommonLib
            // becomes "MF.CommonLib". A selector with no registered queries makes the
            // MiscellaneousDAL constructor throw NotSupportedException here, not at first use.
            return new MiscellaneousDAL(dataLibrary, "MF." + selector);
        }

        public IMFMiscellaneousDALExtended GetMFMiscellaneousDALExtended(MFMiscellaneous selector)
        {
            return new MiscellaneousDAL(dataLibrary, "MF." + selector);
        }

        public IMFBrokerageDAL GetMFBrokerageDAL(MFMiscellaneous selector)
        {
            return new MiscellaneousDAL(dataLibrary, "MF." + selector);
        }

        public IMFServiceRequest GetMFServiceRequest()
        {
            return new MFServiceRequestDAL(dataLibrary);
        }

        public IMFRelActivity GetMFRelActivity()
        {
            return new MFRelActivityDAL(dataLibrary);
        }

        public IImportLog GetImportLog()
        {
            return new ImportLogDAL(dataLibrary);
        }

        public IServiceRequestDAL GetServiceRequestDAL()
        {
            return new ServiceRequestDAL(dataLibrary);
        }

        public ITransactionApplications GetTransactionApplicationsDAL()
        {
            return new TransactionApplicationsDAL(dataLibrary);
        }
    }

    public static class MIMiscellaneousDALFactoryMI
    {
        public static IMIMiscellaneousDALMI GetMIMiscellaneousDAL(DataLib dataLib, MIMiscellaneous selector)
        {
            // Same scheme under the "MI." prefix; the class is static, so the DataLib comes with
            // each call.
            return new MiscellaneousDAL(dataLib, "MI." + selector);
        }

        public static IProcessReportDataEx GetDashBoardDALEx(DataLib dataLib, MIMiscellaneous selector)
        {
            return new MiscellaneousDAL(dataLib, "MI." + selector);
        }
    }
}
