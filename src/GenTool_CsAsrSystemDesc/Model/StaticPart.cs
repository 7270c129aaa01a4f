/*
 * Static part of a multiplexed I-PDU that only records the signal I-PDU it belongs to. The I-PDU
 * is given once at construction and exposed read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// I-SIGNAL-I-PDU.SIGNAL-I-PDU.STATIC-PART
    ///  - type -
    /// </summary>
    internal class StaticPart : MultiplexedPart, IStaticPart
    {
        public StaticPart(ISignalIPdu iPdu)
        {
            this.iPdu = iPdu;
        }

        public ISignalIPdu IPdu
        {
            get
            {
                return this.iPdu;
            }
        }

        private readonly ISignalIPdu iPdu;
    }
}
