using System;
using System.Collections;
using System.Collections.Generic;

namespace Bralerio.Shared
{
    /// <summary>
    /// One named value handed from a BL class to the data layer.
    /// </summary>
    public class DBParameter
    {
        public DBParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// The named values of a filter. Names are matched without regard to case, as the callers
    /// write the same name in several cases ("FundId", "FundID").
    /// </summary>
    public class DBParameters : IEnumerable<DBParameter>
    {
        private readonly List<DBParameter> items = new List<DBParameter>();

        public void Add(DBParameter parameter)
        {
            items.Add(parameter);
        }

        public DBParameter Item(string name)
        {
            return items.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator<DBParameter> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
