/*
 * Base for XML element handlers: Attribute stores a name for the AttributeValue setter that
 * follows, while by default every child element gets a new UnknownElementPopulator and values are
 * ignored.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal abstract class DataPopulator : IDataPopulator
    {
        protected string attribute = "";

        public virtual DataPopulator GetDataPopulator(string element)
        {
            return new UnknownElementPopulator();
        }

        public string Attribute
        {
            set { attribute = value; }
        }

        public virtual string AttributeValue
        {
            set { }
        }

        public virtual string ElementValue
        {
            set { }
        }
    }
}
