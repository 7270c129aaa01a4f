/*
 * Describes a group of signal I-PDUs with a direction, holding conditional references to signal
 * I-PDUs and to NM PDUs.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Super Classes:
     *   Identifiable
     */
    public interface IISignalIPduGroup: IIdentifiable, IReferrable, IArObject, IExtractable
    {
        CommunicationDirection Direction { get; }
        /// <summary>
        /// For both reference kinds, the referenced PDU itself is the key that Get takes.
        /// </summary>
        IISignalIPduRefConditional CreateISignalIPduRefConditional(IISignalIPdu iSignalIPdu);
        IISignalIPduRefConditional GetISignalIPduRefConditional(IISignalIPdu iSignalIPdu);
        List<IISignalIPduRefConditional> ISignalIPduRefConditionals
        {
            get;
        }
        INmPduRefConditional CreateNmPduRefConditional(INmPdu nmPdu);
        INmPduRefConditional GetNmPduRefConditional(INmPdu nmPdu);
        List<INmPduRefConditional> NmPduRefConditionals
        {
            get;
        }
    }
}
