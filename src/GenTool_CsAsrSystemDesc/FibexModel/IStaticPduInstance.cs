/*
 * Holds one settable reference to the PDU a static part places.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IStaticPduInstance : IElement
	{
		IPdu Pdu
		{
			get;
			set;
		}
	}
}
