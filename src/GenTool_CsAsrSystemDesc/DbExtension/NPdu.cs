/*
 * Named object that registers its short name in the given collection when constructed.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal class NPdu : Identifiable, INPdu
	{
		public NPdu(ISortedIdentifiables allNPdus, string shortName) : base(allNPdus, shortName)
		{
		}
	}
}
