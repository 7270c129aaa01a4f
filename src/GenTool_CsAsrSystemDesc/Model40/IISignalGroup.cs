/*
 * Describes a group of signals with its system signal group, name suffixes, member signals and
 * receiving communication connectors.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   ISignalGroup
     * 
     * Super Classes:
     *   Identifiable
     */
    public interface IISignalGroup: IIdentifiable, IReferrable, IArObject, IExtractable
    {
        string Suffix { get; }
        string ShortNameSuffix { get; }
        ISystemSignalGroup SystemSignalGroup { get; }
        void AddRxCommunicationConnector(ICommunicationConnector connector);
        bool ContainsRxCommunicationConnector(ICommunicationConnector connector);
        /// <summary>
        /// Rx connectors have both an Add and a Contains method, while member signals have only
        /// AddISignal and the ISignals list.
        /// </summary>
        void AddISignal(IISignal iSignal);
        List<IISignal> ISignals
        {
            get;
        }
    }
}
