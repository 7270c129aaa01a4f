/*
 * The static part of a multiplexed PDU, holding the single signal I-PDU passed at construction,
 * which cannot be replaced afterwards.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class StaticPart : MultiplexedPart, IStaticPart
    {
        private readonly IISignalIPdu iPdu;

        public StaticPart(IISignalIPdu iPdu)
        {
            this.iPdu = iPdu;
        }

        public IISignalIPdu IPdu
        {
            get { return iPdu; }
        }
    }
}
