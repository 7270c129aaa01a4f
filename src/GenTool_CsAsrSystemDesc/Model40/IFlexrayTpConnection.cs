/*
 * Describes one FlexRay transport connection. Its SDUs, PDU pools, control, transmitter and
 * multicast address are read-only, while its receiver list grows through AddReceiver.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Super Classes:
     *   Extractable
     */
    public interface IFlexrayTpConnection: IExtractable
    {
        bool? BandwidthLimitation { get; }
        IIPdu DirectTpSdu { get; }
        ITpAddress Multicast { get; }
        IIPdu ReversedTpSdu { get; }
        IFlexrayTpPduPool RxPduPool { get; }
        IFlexrayTpConnectionControl TpConnectionControl { get; }
        IFlexrayTpNode Transmitter { get; }
        IFlexrayTpPduPool TxPduPool { get; }
        /// <summary>
        /// The only mutator here; every other member is read-only.
        /// </summary>
        void AddReceiver(IFlexrayTpNode receiver);
        List<IFlexrayTpNode> Receivers
        {
            get;
        }
    }
}
