/*
 * Declares a FibexConverter subclass holding two signal-group description texts; its constructors
 * pass straight to the base, with or without an Oem.
 */
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
  internal partial class FibexConverter30 : FibexConverter
  {
    private const string DESC_EXTENSION_SIGNAL_GROUP = "Extension signal group";
    private const string DESC_PDU_SIGNAL_GROUP = "Pdu signal group";

    public FibexConverter30()
      : base()
    {
    }

    /// <summary>
    /// A null oem is accepted and passed unchanged to the base constructor.
    /// </summary>
    public FibexConverter30(Oem? oem)
      : base(oem)
    {
    }
  }
}
