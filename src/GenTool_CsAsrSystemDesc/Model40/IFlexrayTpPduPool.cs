/*
 * Describes a named pool of N-PDUs under a FlexRay transport config; N-PDUs are added one at a
 * time through AddNPdu and read back from NPdus.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayTpPduPool
     * 
     * Super Classes:
     *   Identifiable
     */
    public interface IFlexrayTpPduPool:
        IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IFlexrayTpConfig Parent { get; }
        void AddNPdu(INPdu nPdu);
        List<INPdu> NPdus
        {
            get;
        }
    }
}
