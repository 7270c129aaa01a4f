/*
 * A frame multiplexer made of exactly one switch and one data part, each also fetchable by id.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IMultiplexer
	{
		IMultiplexerSwitch GetSwitch(string id);

		IMultiplexerSwitch Switch
		{
			get;
		}

		IMultiplexerData GetData(string id);

		IMultiplexerData Data
		{
			get;
		}
	}
}
