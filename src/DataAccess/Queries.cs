using System.Collections.Generic;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// A query and the name of the table it fills.
    /// </summary>
    internal class NamedSql
    {
        internal NamedSql(string name, string sql)
        {
            Name = name;
            Sql = sql;
        }

        internal string Name { get; private set; }

        internal string Sql { get; private set; }
    }

    /// <summary>
    /// A table a selector saves: the DataTable's name within a DataSet, the database table, and
    /// whether every row is inserted (rows the BL builds and accepts before saving).
    /// </summary>
    internal class SaveSpec
    {
        internal SaveSpec(string name, string dbTable, bool insertAll = false)
        {
            Name = name;
            DbTable = dbTable;
            InsertAll = insertAll;
        }

        internal string Name { get; private set; }

        internal string DbTable { get; private set; }

        internal bool InsertAll { get; private set; }

        /// <summary>
        /// Values that every row it writes carries, whatever the DataTable holds (by column).
        /// </summary>
        internal Dictionary<string, object> Sets { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Whether an inserted row whose primary key is stored already replaces the stored row.
        /// </summary>
        internal bool Replace { get; set; }
    }

    /// <summary>
    /// The SQL of one selector.
    /// </summary>
    internal class SelectorSql
    {
        internal string GetData;
        internal NamedSql[] Details;
        internal SaveSpec[] Saves;
        internal Dictionary<string, NamedSql[]> Process;
        internal string DeleteMaster;
    }

    /// <summary>
    /// Every selector's SQL, kept in one place. Values come in as parameters only.
    /// </summary>
    internal static partial class Queries
    {
        internal static readonly Dictionary<string, SelectorSql> All = new Dictionary<string, SelectorSql>();

        private static void Add(string selector, SelectorSql sql)
        {
            All[selector] = sql;
        }

        private static NamedSql[] Tables(params NamedSql[] tables)
        {
            return tables;
        }

        private static NamedSql T(string name, string sql)
        {
            return new NamedSql(name, sql);
        }

        private static SaveSpec[] Saves(params SaveSpec[] saves)
        {
            return saves;
        }

        private static SaveSpec S(string name, string dbTable, bool insertAll = false)
        {
            return new SaveSpec(name, dbTable, insertAll);
        }

        /// <summary>
        /// A selector whose rows come back by GetData and, under the name, by GetDetailData, and
        /// are saved to the database table.
        /// </summary>
        private static SelectorSql Editable(string sql, string name, string dbTable)
        {
            return new SelectorSql { GetData = sql, Details = Tables(T(name, sql)), Saves = Saves(S(name, dbTable)) };
        }

        static Queries()
        {
            AddMasters();
            AddCommonLib();
            AddBrokerage();
            AddDividend();
            AddTransactions();
            AddInsurance();
        }
    }
}
