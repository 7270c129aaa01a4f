/*
 * Pairs a source N-PDU with a target N-PDU through two settable properties.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface INPduMapping
	{
		INPdu SourceNPdu
		{
			get;
			set;
		}

		INPdu TargetNPdu
		{
			get;
			set;
		}
	}
}
