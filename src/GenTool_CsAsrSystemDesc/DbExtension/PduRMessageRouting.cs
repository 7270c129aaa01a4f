/*
 * Holds one PDU router message routing: an ECU instance, source and target clusters for CAN,
 * J1939, LIN and FlexRay, FlexRay channel names, and the I-PDU mappings carried along the route.
 * It has the same shape as ComMessageRouting but is a separate type, kept in its own list by
 * GatewayRouting. Properties store values as given. CreateIPduMapping adds an empty mapping for
 * the caller to fill, and IPduMappings returns copies.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
	class PduRMessageRouting : IPduRMessageRouting
	{
		public PduRMessageRouting()
		{
		}

        /// <summary>
        /// Null until assigned; nothing here validates the instance.
        /// </summary>
        public IEcuInstance EcuInstance
		{ 
			get { return this.ecuInstance; } 
			set { this.ecuInstance = value; } 
		}

        /// <summary>
        /// Source-side clusters, one per bus kind, each null unless set.
        /// </summary>
        public ICanCluster SourceCanCluster
		{ 
			get { return this.sourceCanCluster; } 
			set { this.sourceCanCluster = value; } 
		}

        public IJ1939Cluster SourceJ1939Cluster
        {
            get { return this.sourceJ1939Cluster; }
            set { this.sourceJ1939Cluster = value; }
        }

        public ILinCluster SourceLinCluster
		{ 
			get { return this.sourceLinCluster; } 
			set { this.sourceLinCluster = value; } 
		}

        public IFlexrayCluster SourceFlexrayCluster
		{ 
			get { return this.sourceFlexrayCluster; } 
			set { this.sourceFlexrayCluster = value; } 
		}

		/// <summary>
		/// Defaults to an empty string, never null, unless a caller assigns null.
		/// </summary>
		public String SourceFlexrayChannel
		{ 
			get { return this.sourceFlexrayChannel; } 
			set { this.sourceFlexrayChannel = value; } 
		}

        /// <summary>
        /// Target-side clusters, mirroring the source properties.
        /// </summary>
        public ICanCluster TargetCanCluster
		{ 
			get { return this.targetCanCluster; } 
			set { this.targetCanCluster = value; } 
		}

        public IJ1939Cluster TargetJ1939Cluster
        {
            get { return this.targetJ1939Cluster; }
            set { this.targetJ1939Cluster = value; }
        }

		public ILinCluster TargetLinCluster
		{ 
			get { return this.targetLinCluster; } 
			set { this.targetLinCluster = value; } 
		}

        public IFlexrayCluster TargetFlexrayCluster
		{ 
			get { return this.targetFlexrayCluster; } 
			set { this.targetFlexrayCluster = value; } 
		}

		public String TargetFlexrayChannel
		{ 
			get { return this.targetFlexrayChannel; } 
			set { this.targetFlexrayChannel = value; } 
		}


        /// <summary>
        /// The mapping is stored before it is returned, so later edits by the caller show up
        /// through IPduMappings.
        /// </summary>
        public IIPduMapping CreateIPduMapping()
		{
			IPduMapping iPduMapping = new IPduMapping();
            allIPduMappings.Add(iPduMapping);
			return iPduMapping;
		}

        /// <summary>
        /// Each read builds a new list in creation order. The mapping objects themselves are the
        /// stored ones.
        /// </summary>
        public List<IIPduMapping> IPduMappings
		{ 
			get 
			{ 
                List<IIPduMapping> iPduMappings = new List<IIPduMapping>();
				foreach (IPduMapping iPduMapping in allIPduMappings)
				{
					iPduMappings.Add(iPduMapping);	
				}
				return iPduMappings;
			}
		}



        #region --- privates ---

		private IEcuInstance ecuInstance;
        private ICanCluster sourceCanCluster;
        private IJ1939Cluster sourceJ1939Cluster;
        private ILinCluster sourceLinCluster;
        private IFlexrayCluster sourceFlexrayCluster;
		private String sourceFlexrayChannel = "";
        private ICanCluster targetCanCluster;
        private IJ1939Cluster targetJ1939Cluster;
        private ILinCluster targetLinCluster;
        private IFlexrayCluster targetFlexrayCluster;
		private String targetFlexrayChannel = "";
		/// <summary>
		/// Only CreateIPduMapping adds to this list; nothing removes from it.
		/// </summary>
		private readonly List<IPduMapping> allIPduMappings = new List<IPduMapping>();

		#endregion
	}
}
