using System;
using GenTool_CsAsrSystemDesc;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.DbExtension;
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    internal partial class DbcConverter : Converter
    {
    }
}
