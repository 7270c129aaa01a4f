/*
 * Validity states a scale constraint can carry.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public enum ScaleConstrValidity
	{
		Valid,
		NotValid,
		NotAvailable,
		NotDefined,
		Error,
		Other,
	}
}
