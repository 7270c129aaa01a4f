/*
 * A named gateway holding one settable reference to an ECU.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IGateway : INamedElement
	{
		IECU ECU
		{
			get;
			set;
		}

	}
}
