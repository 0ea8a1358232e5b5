/*
 * Reads rows of the importlog table into a DataTable named ImportLogData through SqlHelper.Fill,
 * which opens a connection from the DataLib and binds the two filters by name.
 */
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

        /// <summary>
        /// The import log rows of that import type and database, newest first; an empty value
        /// matches all.
        /// </summary>
        public DataTable GetImportLogData(string impoType, string dbName)
        {
            // NULLIF turns a null or empty filter into NULL, so that condition passes every row;
            // impologid DESC orders rows that share an impodate. Bind adds each parameter once,
            // although it appears twice.
            return SqlHelper.Fill(dataLibrary,
                @"SELECT * FROM importlog WHERE (NULLIF(@ImpoType::text, '') IS NULL OR impotype = @ImpoType::text)
                  AND (NULLIF(@DBName::text, '') IS NULL OR dbname = @DBName::text) ORDER BY impodate DESC, impologid DESC",
                new Dictionary<string, object> { ["ImpoType"] = impoType, ["DBName"] = dbName }, "ImportLogData");
        }
    }
}
