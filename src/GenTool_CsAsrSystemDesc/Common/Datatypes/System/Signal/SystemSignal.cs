namespace GenTool_CsAsrSystemDesc
{
	internal class SystemSignal : Identifiable, ISystemSignal
	{
		public SystemSignal(ISortedIdentifiables allSystemSignals, string shortName) : base(allSystemSignals, shortName)
		{
		}
	}
}
