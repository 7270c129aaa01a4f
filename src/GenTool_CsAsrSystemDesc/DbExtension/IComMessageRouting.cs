/*
 * Describes COM message routing for one ECU instance from a source bus to a target bus. Each side
 * has CAN, J1939, LIN and FlexRay cluster properties, plus a FlexRay channel given as a plain
 * string.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IComMessageRouting
	{
		IEcuInstance EcuInstance
		{
			get;
			set;
		}

		ICanCluster SourceCanCluster
		{
			get;
			set;
		}

		IJ1939Cluster SourceJ1939Cluster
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

		ICanCluster TargetCanCluster
		{
			get;
			set;
		}

		IJ1939Cluster TargetJ1939Cluster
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
		/// Has a getter only, so callers can change the list's contents but cannot replace the
		/// list; CreateIPduMapping returns an IIPduMapping.
		/// </summary>
		List<IIPduMapping> IPduMappings
		{
			get;
		}

		IIPduMapping CreateIPduMapping();
	}
}
