/*
 * A named TP ECU linking a settable ECU reference to a main-function cycle time kept as a string.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
        public interface ITpEcu : INamedElement
        {
            String CycleTimeMainFunction
            {
                get;
                set;
            }

            IECU ECU
            {
                get;
                set;
            }
        }
}
