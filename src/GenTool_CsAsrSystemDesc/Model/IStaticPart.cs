/*
 * A multiplexed part that carries one signal I-PDU alongside its segment positions.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IStaticPart : IMultiplexedPart
	{
		ISignalIPdu IPdu { get; }
	}
}
