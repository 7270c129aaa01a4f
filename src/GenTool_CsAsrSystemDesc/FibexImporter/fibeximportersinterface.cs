/*
 * IDataPopulator, internal by default, accepts four write-only strings; IImportCommand.Execute
 * returns a bool result.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    interface IDataPopulator
    {
        string Attribute { set;}
        string AttributeValue { set;}
        string Comment { set; }
        string ElementValue { set; }
    }

    public interface IImportCommand
    {
        bool Execute();
    }
}
