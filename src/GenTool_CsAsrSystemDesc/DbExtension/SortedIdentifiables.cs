/*
 * A string-keyed sorted dictionary of identifiables that also serves the ISortedIdentifiables
 * interface through members typed as IIdentifiable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    using System;
    using System.Collections.Generic;

    internal class SortedIdentifiables<TValue> : SortedDictionary<String, TValue>, ISortedIdentifiables
                                                 where TValue : IIdentifiable
    {
        public SortedIdentifiables()
            : base()
        {
        }

        public Boolean ContainsKey(String key)
        {
            return base.ContainsKey(key);
        }

        public new IIdentifiable this[String key]
        {
            get { return base[key]; }
        }

        public void Add(String key, IIdentifiable value)
        {
            // Values that are not TValue, including null, are dropped without error. A duplicate
            // key still throws ArgumentException from the base Add.
            if (!(value is TValue))
            {
                return;
            }

            base.Add(key, (TValue)value);
        }
    }
}
