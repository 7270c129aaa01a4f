/*
 * Wraps a single NM PDU reference that is set at construction and exposed read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
  class NmPduRefConditional : ArObject, INmPduRefConditional
  {
    private readonly INmPdu nmPdu;

    public NmPduRefConditional(
      INmPdu nmPdu
      )
    {
      this.nmPdu = nmPdu;
    }

    public INmPdu NmPdu
    {
      get { return nmPdu; }
    }
  }
}
