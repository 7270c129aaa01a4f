/*
 * A connection inside an IFlexrayArTpChannel, created from only a short name. Its SDUs, multicast
 * address and source node are therefore set afterwards through properties, while targets and
 * transmit N-PDUs are added one at a time.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IFlexrayArTpConnection : ITpConnection, IExtractable
    {

        #region Operations

        void AddTarget(IFlexrayArTpNode target);
        void AddTransmitPdu(INPdu transmitPdu);

        #endregion

        #region Properties

        IFlexrayArTpChannel Parent { get; }
        IIPdu DirectTpSdu { get; set; }
        ITpAddress Multicast { get; set; }
        IIPdu ReversedTpSdu { get; set; }
        IFlexrayArTpNode Source { get; set; }
        List<IFlexrayArTpNode> Targets { get; }
        List<INPdu> TransmitPdus { get; }

        #endregion
    }
}
