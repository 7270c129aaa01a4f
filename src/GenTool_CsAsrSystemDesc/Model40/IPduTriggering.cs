/*
 * Declares a PDU triggering on a physical channel that points to one PDU and collects I-PDU ports.
 * It also holds conditional references to signal triggerings, which are created and looked up by
 * passing the signal triggering itself rather than a name.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IPduTriggering

    public interface IPduTriggering : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IPhysicalChannel Parent { get; }

        IPdu IPdu { get; }

        /// <summary>
        /// CanFD is the only settable member here and is a plain, non-nullable Boolean.
        /// </summary>
        Boolean CanFD { get; set; }

        void AddIPduPort(IIPduPort iPduPort);

        List<IIPduPort> IPduPorts { get; }

        IISignalTriggeringRefConditional CreateISignalTriggeringRefConditional(IISignalTriggering iSignalTriggering);

        IISignalTriggeringRefConditional GetISignalTriggeringRefConditional(IISignalTriggering iSignalTriggering);

        List<IISignalTriggeringRefConditional> ISignalTriggeringRefConditionals { get; }
    }

    #endregion IPduTriggering

    #region IPduTriggeringRefConditional

#pragma warning disable CA1040 // Avoid empty interfaces

    public interface IPduTriggeringRefConditional : IArObject, IExtractable
#pragma warning restore CA1040 // Avoid empty interfaces
    {
        IPduTriggering PduTriggering { get; }
    }

    #endregion IPduTriggeringRefConditional
}
