namespace GenTool_CsAsrSystemDesc
{
	internal class NPdu : Identifiable, INPdu
	{
		public NPdu(ISortedIdentifiables allNPdus, string shortName) : base(allNPdus, shortName)
		{
		}
	}
}
