/*
 * Adds the time base and its jitter to a LIN master controller.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ILinMaster : ICommunicationController, IIdentifiable
	{
		double TimeBase { get; }
		double TimeBaseJitter { get; }
	}
}
