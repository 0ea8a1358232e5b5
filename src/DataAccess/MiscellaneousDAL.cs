/*
 * Runs the SQL registered for one selector. The constructor fetches the selector's query set once;
 * every read, save, delete and named process call then goes through SqlHelper with the caller's
 * filter or parameter object. Multi-table reads share one connection and name each table as
 * registered. A member whose query is not registered throws NotSupportedException when it is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Npgsql;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// The one DAL of every selector: built with the DataLib and the selector's name, it runs
    /// that selector's SQL from <see cref="Queries"/>.
    /// </summary>
    public class MiscellaneousDAL : IMFMiscellaneousDALExtended, IMiscellaneousDEDAL, IMFBrokerageDAL,
        IMIMiscellaneousDALMI, IProcessReportDataEx
    {
        private readonly DataLib dataLibrary;
        private readonly SelectorSql sql;

        public MiscellaneousDAL(DataLib dataLib, string selector)
        {
            dataLibrary = dataLib;
            // An unknown selector fails here, at construction, so a factory call with an
            // unregistered name throws before any query runs.
            if (!Queries.All.TryGetValue(selector, out sql))
            {
                throw new NotSupportedException("No queries for the selector " + selector + ".");
            }
        }

        public DataTable GetData(object filterBy)
        {
            // Named as the selector saves it, so that a caller can put it in a DataSet and save it.
            string name = sql.Saves != null ? sql.Saves[0].Name : "Table";
            return SqlHelper.Fill(dataLibrary, Required(sql.GetData, "GetData"), filterBy, name);
        }

        public DataSet GetDetailData(object filterBy)
        {
            DataSet result = new DataSet();
            using (NpgsqlConnection connection = dataLibrary.OpenConnection())
            {
                // Tables are added in the order of the selector's Details list, all filled over
                // the one open connection.
                foreach (NamedSql detail in Required(sql.Details, "GetDetailData"))
                {
                    result.Tables.Add(SqlHelper.Fill(connection, detail.Sql, filterBy, detail.Name));
                }
            }
            return result;
        }

        public DataTable GetDetailData(ProcessParameters processParameters)
        {
            // The cast to object makes this call the DataSet overload; without it, overload
            // resolution picks this method again and it recurses. Only the first detail table is
            // returned.
            return GetDetailData((object)processParameters).Tables[0];
        }

        public bool SaveData(DataTable masterTable)
        {
            // Only the first save spec is used. A selector with several specs saves the rest only
            // through the DataSet overload.
            SaveSpec spec = Required(sql.Saves, "SaveData")[0];
            return SqlHelper.Save(dataLibrary, new[] { new Tuple<DataTable, SaveSpec>(masterTable, spec) });
        }

        public bool SaveData(DataSet detailData)
        {
            var tables = new List<Tuple<DataTable, SaveSpec>>();
            foreach (SaveSpec spec in Required(sql.Saves, "SaveData"))
            {
                // Set tables with no matching spec, and specs with no table in the set, are
                // skipped. What is left goes to one SqlHelper.Save call, in spec order.
                if (detailData.Tables.Contains(spec.Name))
                {
                    tables.Add(new Tuple<DataTable, SaveSpec>(detailData.Tables[spec.Name], spec));
                }
            }
            return SqlHelper.Save(dataLibrary, tables);
        }

        public DataSet ProcessData(DBParameters parameters, string name)
        {
            DataSet result = new DataSet();
            using (NpgsqlConnection connection = dataLibrary.OpenConnection())
            {
                NamedSql[] queries;
                // A selector with no Process dictionary and a name it does not list fail alike.
                // CommonLibBL takes the first table of a group, and takes the InwardLots and
                // OutwardUnits tables by name for FIFO lots.
                if (sql.Process == null || !sql.Process.TryGetValue(name, out queries))
                {
                    throw new NotSupportedException("No process query " + name + ".");
                }
                foreach (NamedSql query in queries)
                {
                    result.Tables.Add(SqlHelper.Fill(connection, query.Sql, parameters, query.Name));
                }
            }
            return result;
        }

        public DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            // The report method name serves as the process query name, so report queries sit in
            // the same Process dictionary.
            return ProcessData(processParameters, methodName);
        }

        public DataSet ProcessReportData(ProcessParameters processParameters)
        {
            return ProcessData(processParameters, "ProcessReportData");
        }

        public bool DeleteMaster(object filterBy)
        {
            using (NpgsqlConnection connection = dataLibrary.OpenConnection())
            {
                // True when at least one row was affected; zero rows gives false and throws
                // nothing.
                return SqlHelper.Execute(connection, null, Required(sql.DeleteMaster, "DeleteMaster"), filterBy) > 0;
            }
        }

        private static T Required<T>(T value, string member) where T : class
        {
            if (value == null)
            {
                throw new NotSupportedException("The selector has no " + member + " query.");
            }
            return value;
        }
    }
}
