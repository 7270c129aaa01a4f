/*
 * Holds a reference to one ISignalTriggering together with the ECUs registered for it.
 * Registration and lookup are passed to an Extractable, which is given the same triggering when it
 * is built.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Conditional pointer to ISignalTriggering
    /// </summary>
    internal class ISignalTriggeringRefConditional : ArObject, IISignalTriggeringRefConditional
    {
        readonly Extractable extractable;

        readonly IISignalTriggering iSignalTriggering;

        public ISignalTriggeringRefConditional(IISignalTriggering iSignalTriggering)
        {
            // The triggering is passed to Extractable here as well as stored in the field below.
            extractable = new Extractable(iSignalTriggering);
            this.iSignalTriggering = iSignalTriggering;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return extractable.RegisteredEcus;
            }
        }

        public IISignalTriggering ISignalTriggering
        {
            get
            {
                return iSignalTriggering;
            }
        }
    }
}
