namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Entity connecting a FlexRay CommunicationController on a bus.
    /// See corresponding specs for more details.
    /// Current limitations: none, fully compatible with System4.0_asrsystemdesc.
    /// </summary>
	internal class FlexrayCommunicationConnector : CommunicationConnector, IFlexrayCommunicationConnector
    {
        /// <summary>
        /// Settable at any time, while wakeUpChannel is fixed at construction.
        /// </summary>
        private ulong? pncFilterDataMask = null;
	    private readonly bool? wakeUpChannel = null;

	    /// <summary>
	    /// Only the EcuInstance-owned base constructor is used, so ParentMachine is always null
	    /// here. A null wakeUpChannel is kept as given.
	    /// </summary>
	    public FlexrayCommunicationConnector(EcuInstance parent, string package, string shortName, string desc, ICommunicationController commController, bool? wakeUpChannel)
            : base(parent, package, shortName, desc, commController)
        {
	        this.wakeUpChannel = wakeUpChannel;
        }

		public ulong? PncFilterDataMask
		{
			get
			{
				return this.pncFilterDataMask;
			}
			set
			{
                this.pncFilterDataMask = value;
			}
		}

	    public bool? WakeUpChannel
	    {
            get
            {
                return this.wakeUpChannel;
            }
	    }
	}
}
