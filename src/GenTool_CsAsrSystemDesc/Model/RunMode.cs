/*
 * Selects whether a LIN schedule table runs continuously or once.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum RunMode
	{
		RunContinuous,
		RunOnce,
	}
}
