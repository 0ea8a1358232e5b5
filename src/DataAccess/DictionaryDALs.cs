using System;
using System.Collections.Generic;
using System.Data;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    public class ImportLogDAL : IImportLog
    {
        private readonly DataLib dataLibrary;

        public ImportLogDAL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public DataTable GetImportLogData(string impoType, string dbName)
        {
            throw new NotImplementedException();
        }
    }

    public class ServiceRequestDAL : IServiceRequestDAL
    {
        private readonly DataLib dataLibrary;

        public ServiceRequestDAL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        public bool SaveRequest(DataTable requestData)
        {
            throw new NotImplementedException();
        }
    }
}
