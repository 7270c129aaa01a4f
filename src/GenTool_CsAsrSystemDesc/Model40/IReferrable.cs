/*
 * Gives an AUTOSAR object a package string and a short name.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IReferrable : IArObject
    {
        String Package { get; }

        String ShortName { get; }
    }
}
