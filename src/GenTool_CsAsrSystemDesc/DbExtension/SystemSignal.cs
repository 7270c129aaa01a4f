/*
 * Named signal that registers its short name in the given collection when it is constructed.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal class SystemSignal : Identifiable, ISystemSignal
	{
		public SystemSignal(ISortedIdentifiables allSystemSignals, string shortName) : base(allSystemSignals, shortName)
		{
		}
	}
}
