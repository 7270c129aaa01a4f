/*
 * Kind of bound for IScaleConstr limits; Infinite marks an unbounded end.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public enum IntervalType
	{
		Open,
		Closed,
		Infinite,
	}
}
