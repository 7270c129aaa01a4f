/*
 * Links a FlexRay cluster and an ECU instance with a nullable channel-specific flag.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IPduGroupDefinition
	{
		IFlexrayCluster FlexrayCluster
		{
			get;
			set;
		}

		IEcuInstance EcuInstance
		{
			get;
			set;
		}

		bool? ChannelSpecific
		{
			get;
			set;
		}
	}
}
