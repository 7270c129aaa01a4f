/*
 * Describes a named FlexRay transport node with a parent config, a read-only TP address and a list
 * of communication connectors that grows through AddConnector.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayTpNode
     * 
     * Super Classes:
     *   Identifiable
     */
    public interface IFlexrayTpNode:
        IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IFlexrayTpConfig Parent { get; }
        ITpAddress TpAddress { get; }
        /// <summary>
        /// ContainsConnector lets a caller check whether a connector is already present before
        /// calling AddConnector.
        /// </summary>
        void AddConnector(ICommunicationConnector connector);
        bool ContainsConnector(ICommunicationConnector connector);
        List<ICommunicationConnector> Connectors
        {
            get;
        }
    }
}
