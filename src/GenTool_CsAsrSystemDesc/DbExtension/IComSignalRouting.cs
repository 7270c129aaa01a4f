/*
 * Describes COM signal routing for one ECU instance between a source bus and a target bus. Each
 * side has J1939, CAN, LIN and FlexRay cluster properties, plus a FlexRay channel string.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IComSignalRouting
	{
		IEcuInstance EcuInstance
		{
			get;
			set;
		}

		IJ1939Cluster SourceJ1939Cluster
		{
			get;
			set;
		}

		ICanCluster SourceCanCluster
		{
			get;
			set;
		}

		ILinCluster SourceLinCluster
		{
			get;
			set;
		}

		IFlexrayCluster SourceFlexrayCluster
		{
			get;
			set;
		}

		string SourceFlexrayChannel
		{
			get;
			set;
		}

		IJ1939Cluster TargetJ1939Cluster
		{
			get;
			set;
		}

		ICanCluster TargetCanCluster
		{
			get;
			set;
		}

		ILinCluster TargetLinCluster
		{
			get;
			set;
		}

		IFlexrayCluster TargetFlexrayCluster
		{
			get;
			set;
		}

		string TargetFlexrayChannel
		{
			get;
			set;
		}

		/// <summary>
		/// Has a getter only, so callers edit the list in place; CreateSignalMapping returns an
		/// ISignalMapping.
		/// </summary>
		List<ISignalMapping> SignalMappings
		{
			get;
		}

		ISignalMapping CreateSignalMapping();
	}
}
