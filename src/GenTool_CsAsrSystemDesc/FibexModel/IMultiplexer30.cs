/*
 * A PDU multiplexer, the kind returned by IPdu.CreateMultiplexer. It has one switch, one dynamic
 * part and one static part, each fetchable by id, plus a settable flag.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IMultiplexer30
	{
		/// <summary>
		/// Settable flag recording whether the segment positions of this multiplexer are valid.
		/// </summary>
		bool SegmentPositionsValid
		{
			get;
			set;
		}

		IMultiplexerSwitch GetSwitch(string id);

		IMultiplexerSwitch Switch
		{
			get;
		}

		IDynamicPart GetDynamicPart(string id);

		IDynamicPart DynamicPart
		{
			get;
		}

		IStaticPart GetStaticPart(string id);

		IStaticPart StaticPart
		{
			get;
		}
	}
}
