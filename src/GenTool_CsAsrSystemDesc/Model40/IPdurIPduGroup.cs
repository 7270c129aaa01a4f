/*
 * Declares a named PDU group whose members are conditional references to PDU triggerings, created
 * and found by passing the triggering object itself.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IPdurIPduGroup

    public interface IPdurIPduGroup : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IPduTriggeringRefConditional CreatePduTriggeringRefConditional(IPduTriggering pduTriggering);

        IPduTriggeringRefConditional GetPduTriggeringRefConditional(IPduTriggering pduTriggering);

        List<IPduTriggeringRefConditional> PduTriggeringRefConditionals { get; }
    }

    #endregion IPdurIPduGroup
}
