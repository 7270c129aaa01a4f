/*
 * Declares the base PDU contract that NM PDUs and other PDU kinds build on. It covers naming
 * suffixes, a read-only length, an optional metadata length, routing data, and separate receive
 * and transmit connector lists, each with Add and Contains members.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IPdu

    public interface IPdu : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        String Suffix { get; }
        String ShortNameSuffix { get; }

        /// <summary>
        /// Length is read-only here, while MetaDataLength is nullable and settable.
        /// </summary>
        Int64 Length { get; }
        Int64? MetaDataLength { get; set; }

        String RoutingSignature { get; set; }
        RoutingDirection RoutingDirection { get; set; }

        /// <summary>
        /// NM receive node IDs are held as a plain list of Int64 values.
        /// </summary>
        List<Int64> NmRxNodeIDs { get; }

        void AddRxCommunicationConnector(ICommunicationConnector connector);

        Boolean ContainsRxCommunicationConnector(ICommunicationConnector connector);

        List<ICommunicationConnector> RxCommunicationConnectors { get; }

        void AddTxCommunicationConnector(ICommunicationConnector connector);

        Boolean ContainsTxCommunicationConnector(ICommunicationConnector connector);

        List<ICommunicationConnector> TxCommunicationConnectors { get; }
    }

    #endregion IPdu

    #region IPduSignalProcessing

    /// <summary>
    /// Two processing modes; Deferred comes first and so is the enum's default value, 0.
    /// </summary>
    public enum IPduSignalProcessing
    {
        Deferred, Immediate
    }

    #endregion IPduSignalProcessing
}
