/*
 * Holds one COM signal routing as plain settable state: the ECU instance, source and target
 * clusters per bus type, FlexRay channel names and the signal mappings it owns.
 * CreateSignalMapping is the only way to add a mapping, and it both returns the new mapping and
 * records it. SignalMappings builds a fresh interface-typed list on each read, so a caller that
 * adds to or removes from that list does not change the routing.
 */
using GenTool_CsAsrSystemDesc.DbExtension;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal class ComSignalRouting : IComSignalRouting
	{
		private IEcuInstance ecuInstance;

		private IJ1939Cluster sourceJ1939Cluster;
		private ICanCluster sourceCanCluster;
		private ILinCluster sourceLinCluster;
		private IFlexrayCluster sourceFlexrayCluster;

		private IJ1939Cluster targetJ1939Cluster;
		private ICanCluster targetCanCluster;
		private ILinCluster targetLinCluster;
		private IFlexrayCluster targetFlexrayCluster;

		/// <summary>
		/// Channel names start as empty strings rather than null, so both getters return an empty
		/// string until a value is set.
		/// </summary>
		private string sourceFlexrayChannel = "";

		private string targetFlexrayChannel = "";

		/// <summary>
		/// Typed as the concrete SignalMapping because only objects created by CreateSignalMapping
		/// go in here; SignalMappings builds the interface-typed view on demand.
		/// </summary>
		private readonly List<SignalMapping> allSignalMappings = new List<SignalMapping>();

		// Public methods

		public IEcuInstance EcuInstance
		{
			get { return ecuInstance; }
			set { ecuInstance = value; }
		}

		public IJ1939Cluster SourceJ1939Cluster
		{
			get { return sourceJ1939Cluster; }
			set { sourceJ1939Cluster = value; }
		}

		public ICanCluster SourceCanCluster
		{
			get { return sourceCanCluster; }
			set { sourceCanCluster = value; }
		}

		public ILinCluster SourceLinCluster
		{
			get { return sourceLinCluster; }
			set { sourceLinCluster = value; }
		}

		public IFlexrayCluster SourceFlexrayCluster
		{
			get { return sourceFlexrayCluster; }
			set { sourceFlexrayCluster = value; }
		}

		public string SourceFlexrayChannel
		{
			get { return sourceFlexrayChannel; }
			set { sourceFlexrayChannel = value; }
		}

		public IJ1939Cluster TargetJ1939Cluster
		{
			get { return targetJ1939Cluster; }
			set { targetJ1939Cluster = value; }
		}

		public ICanCluster TargetCanCluster
		{
			get { return targetCanCluster; }
			set { targetCanCluster = value; }
		}

		public ILinCluster TargetLinCluster
		{
			get { return targetLinCluster; }
			set { targetLinCluster = value; }
		}

		public IFlexrayCluster TargetFlexrayCluster
		{
			get { return targetFlexrayCluster; }
			set { targetFlexrayCluster = value; }
		}

		public string TargetFlexrayChannel
		{
			get { return targetFlexrayChannel; }
			set { targetFlexrayChannel = value; }
		}

		public ISignalMapping CreateSignalMapping()
		{
			SignalMapping signalMapping;

			signalMapping = new SignalMapping();
			// The mapping is recorded before it is returned, so a caller that fills it in later
			// still finds it in SignalMappings.
			allSignalMappings.Add(signalMapping);

			return signalMapping;
		}

		public List<ISignalMapping> SignalMappings
		{
			get
			{
				// A new list is built on each read: with two mappings created, every get returns a
				// separate two-element list holding the same two mapping objects.
				List<ISignalMapping> allSignalMappings = new List<ISignalMapping>();

				// The local list shadows the field, so this. is needed here to read the stored
				// mappings.
				foreach(SignalMapping signalMapping in this.allSignalMappings)
				{
					allSignalMappings.Add(signalMapping);
				}

				return allSignalMappings;
			}
		}
	}
}
