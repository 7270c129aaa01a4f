/*
 * Resolves a signal I-PDU reference by name and attaches it to whichever of nine owner kinds the
 * populator was built for. Each constructor fills exactly one owner field and leaves the rest
 * null. The ElementValue setter tests the owners in turn, so one reference element produces one
 * lookup through the system manager and one write. The owner either has a single property assigned
 * or keeps several PDUs through an Add method.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class SignalIPduRefPopulator : DataPopulator
    {
        /// <summary>
        /// Owner fields: each constructor assigns exactly one, and the setter relies on the others
        /// being null to pick the target.
        /// </summary>
        private readonly ISystemSignalName currentSystemSignalName;
        private readonly ISafetyPdu currentSafetyPdu;
        private readonly IBidirectionalPdu currentBidirectionalPdu;
        private readonly IPduGroup currentPduGroup;
        private readonly ISignalUpdateDefinition currentSignalUpdateDefinition;
        private readonly IIPduTiming currentIPduTiming;
        private readonly IIPduMapping currentIPduMapping;
        private readonly ISignalMapping currentSignalMapping;
        private readonly IPncGroup currentPncGroup;
        private readonly ISystemManager systemManager;
        /// <summary>
        /// Matters only for the two mapping owners; for every other owner the mapping fields are
        /// null, so the short-circuited conditions never reach it.
        /// </summary>
        private readonly bool isSourceIPduRef = true;

        /// <summary>
        /// The constructors differ only in owner type, and overload resolution on the argument's
        /// static type decides which field is set. A null owner of a given interface type therefore
        /// yields a populator that writes nothing.
        /// </summary>
        public SignalIPduRefPopulator(ISystemSignalName currentSystemSignalName, ISystemManager systemManager)
        {
            this.currentSystemSignalName = currentSystemSignalName;
            this.systemManager = systemManager;
        }

        public SignalIPduRefPopulator(ISafetyPdu currentSafetyPdu, ISystemManager systemManager)
        {
            this.currentSafetyPdu = currentSafetyPdu;
            this.systemManager = systemManager;
        }

        public SignalIPduRefPopulator(IBidirectionalPdu currentBidirectionalPdu, ISystemManager systemManager)
        {
            this.currentBidirectionalPdu = currentBidirectionalPdu;
            this.systemManager = systemManager;
        }

        public SignalIPduRefPopulator(IPduGroup currentPduGroup, ISystemManager systemManager)
        {
            this.currentPduGroup = currentPduGroup;
            this.systemManager = systemManager;
        }

        public SignalIPduRefPopulator(ISignalUpdateDefinition currentSignalUpdateDefinition, ISystemManager systemManager)
        {
            this.currentSignalUpdateDefinition = currentSignalUpdateDefinition;
            this.systemManager = systemManager;
        }

        public SignalIPduRefPopulator(IIPduTiming currentIPduTiming, ISystemManager systemManager)
        {
            this.currentIPduTiming = currentIPduTiming;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// For I-PDU mappings the flag picks the side: true writes SourceIPdu, false writes
        /// TargetIPdu.
        /// </summary>
        public SignalIPduRefPopulator(IIPduMapping currentIPduMapping, bool isSourceIPduRef, ISystemManager systemManager)
        {
            this.currentIPduMapping = currentIPduMapping;
            this.isSourceIPduRef = isSourceIPduRef;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// The same source or target choice, for a signal mapping.
        /// </summary>
        public SignalIPduRefPopulator(ISignalMapping currentSignalMapping, bool isSourceIPduRef, ISystemManager systemManager)
        {
            this.currentSignalMapping = currentSignalMapping;
            this.isSourceIPduRef = isSourceIPduRef;
            this.systemManager = systemManager;
        }

        public SignalIPduRefPopulator( IPncGroup currentPncGroup, ISystemManager systemManager )
        {
            this.currentPncGroup = currentPncGroup;
            this.systemManager = systemManager;
        }

        public override string ElementValue
        {
            set
            {
                // Each branch does its own lookup; because only one owner is set, each value
                // triggers at most one lookup and one write.
                if ( this.currentSystemSignalName != null )
                {
                    // Single-valued owners are assigned, so a second reference element under the
                    // same owner replaces the first.
                    this.currentSystemSignalName.SignalIPdu = this.systemManager.GetSignalIPdu(value);
                }

                if ( this.currentSafetyPdu != null )
                {
                    this.currentSafetyPdu.SignalIPdu = this.systemManager.GetSignalIPdu( value );
                }

                if (this.currentBidirectionalPdu != null)
                {
                    this.currentBidirectionalPdu.SignalIPdu = this.systemManager.GetSignalIPdu(value);
                }

                if ( this.currentPduGroup != null )
                {
                    // Each reference under a group is handed to AddSignalIPdu instead of
                    // overwriting a single property.
                    this.currentPduGroup.AddSignalIPdu( this.systemManager.GetSignalIPdu( value ) );
                }

                if ( this.currentSignalUpdateDefinition != null )
                {
                    this.currentSignalUpdateDefinition.SignalIPdu = this.systemManager.GetSignalIPdu(value);
                }

                if ( this.currentIPduTiming != null )
                {
                    this.currentIPduTiming.SignalIPdu = this.systemManager.GetSignalIPdu( value );
                }

                // The mapping branches split on the flag into complementary pairs; with
                // isSourceIPduRef true, only SourceIPdu is written.
                if ( this.currentIPduMapping != null && isSourceIPduRef )
                {
                    this.currentIPduMapping.SourceIPdu = this.systemManager.GetSignalIPdu(value);
                }

                if ( this.currentIPduMapping != null && !isSourceIPduRef )
                {
                    this.currentIPduMapping.TargetIPdu = this.systemManager.GetSignalIPdu(value);
                }

                if(this.currentSignalMapping != null && isSourceIPduRef)
                {
                    this.currentSignalMapping.SourceIPdu = this.systemManager.GetSignalIPdu(value);
                }

                if(this.currentSignalMapping != null && !isSourceIPduRef)
                {
                    this.currentSignalMapping.TargetIPdu = this.systemManager.GetSignalIPdu(value);
                }

                if ( this.currentPncGroup != null )
                {
                    // PNC groups take PDUs through AddSignalIPdu, as PDU groups do.
                    this.currentPncGroup.AddSignalIPdu( this.systemManager.GetSignalIPdu( value ) );
                }
            }
        }
    }
}
