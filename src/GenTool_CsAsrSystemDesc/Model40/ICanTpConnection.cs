/*
 * A CAN Tp connection inside an ICanTpConfig. Channel, PDUs, transmitter, addressing format and
 * target address type are read-only and match arguments of ICanTpConfig.CreateCanTpConnection.
 * Block size, padding, the four timeouts, multicast and cancellation stay settable.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanTpConnection : ITpConnection, IExtractable
    {

        #region Operations

        /// <summary>
        /// CreateCanTpConnection takes only a single receiver, so any further receivers are passed
        /// here one at a time.
        /// </summary>
        void AddReceiver(ICanTpNode receiver);

        #endregion
        #region Properties

        ICanTpConfig Parent { get; }
        CanTpAddressingFormat? AddressingFormat { get; }
        ICanTpChannel CanTpChannel { get; }
        INPdu DataPdu { get; }
        INPdu FlowControlPdu { get; }
        long? MaxBlockSize { get; set; }
        ICanTpAddress Multicast { get; set; }
        bool? PaddingActivation { get; set; }
        NetworkTargetAddressType TaType { get; }
        double? TimeoutBr { get; set; }
        double? TimeoutBs { get; set; }
        double? TimeoutCr { get; set; }
        double? TimeoutCs { get; set; }
        IIPdu TpSdu { get; }
        bool? TransmitCancellation { get; set; }
        ICanTpNode Transmitter { get; }
        List<ICanTpNode> Receivers { get; }

        #endregion
    }
}
