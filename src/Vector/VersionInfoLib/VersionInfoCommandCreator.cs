/*
 * Declares a write-only value sink and a command that reports success as a bool.
 */
using System;

namespace Vector.VersionInfoLib
{
    interface IDataPopulator
    {
        string Attribute { set; }
        string AttributeValue { set; }

        string ElementValue { set; }
    }

    interface IImportCommand
    {
        bool Execute();
    }
}
