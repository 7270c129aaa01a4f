/*
 * Resolves a system signal reference by name and attaches it to the one owner the populator was
 * built for: a signal name, signal group, update definition, signal timing, I-PDU mapping or
 * signal mapping. Each constructor fills one owner field. The ElementValue setter then either
 * assigns the signal to a single-valued property or passes it to an Add method for owners that
 * keep several. Flags choose the mapping side and, for I-PDU mappings, whether the signal is an
 * exclude entry.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class SystemSignalRefPopulator : DataPopulator
    {
        private readonly ISystemSignalName currentSystemSignalName;
        private readonly ISystemSignalGroup currentSystemSignalGroup;
        private readonly ISignalUpdateDefinition currentSignalUpdateDefinition;
        private readonly ISignalTiming currentSignalTiming;
        private readonly IIPduMapping currentIPduMapping;
        private readonly ISignalMapping currentSignalMapping;
        /// <summary>
        /// The defaults are source side and not excluded. Only the mapping constructors change
        /// them, and the signal-mapping constructor sets only the side, so its exclude flag stays
        /// false.
        /// </summary>
        private readonly bool isSourceSignalRef = true;
        private readonly bool isExcludeSignalRef;
        private readonly ISystemManager systemManager;

        public SystemSignalRefPopulator( ISystemSignalName currentSystemSignalName, ISystemManager systemManager )
        {
            this.currentSystemSignalName = currentSystemSignalName;
            this.systemManager = systemManager;
        }

        public SystemSignalRefPopulator( ISystemSignalGroup currentSystemSignalGroup, ISystemManager systemManager )
        {
            this.currentSystemSignalGroup = currentSystemSignalGroup;
            this.systemManager = systemManager;
        }

        public SystemSignalRefPopulator( ISignalUpdateDefinition currentSignalUpdateDefinition, ISystemManager systemManager )
        {
            this.currentSignalUpdateDefinition = currentSignalUpdateDefinition;
            this.systemManager = systemManager;
        }

        public SystemSignalRefPopulator( ISignalTiming currentSignalTiming, ISystemManager systemManager )
        {
            this.currentSignalTiming = currentSignalTiming;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// I-PDU mappings use all four flag combinations: source and not excluded adds a source
        /// signal, source and excluded adds a source exclude signal, and the target side works the
        /// same way.
        /// </summary>
        public SystemSignalRefPopulator( IIPduMapping currentIPduMapping, bool isSourceSignalRef, bool isExcludeSignalRef, ISystemManager systemManager )
        {
            this.currentIPduMapping = currentIPduMapping;
            this.isSourceSignalRef = isSourceSignalRef;
            this.isExcludeSignalRef = isExcludeSignalRef;
            this.systemManager = systemManager;
        }

        public SystemSignalRefPopulator( ISignalMapping currentSignalMapping, bool isSourceSignalRef, ISystemManager systemManager )
        {
            this.currentSignalMapping = currentSignalMapping;
            this.isSourceSignalRef = isSourceSignalRef;
            this.systemManager = systemManager;
        }

        public override string ElementValue
        {
            set
            {
                // Each branch performs its own lookup through the system manager; because only one
                // owner is set, each value causes one lookup and one write.
                if ( this.currentSystemSignalName != null )
                {
                    this.currentSystemSignalName.SystemSignal = this.systemManager.GetSystemSignal( value );
                }

                if ( this.currentSystemSignalGroup != null )
                {
                    // Groups and update definitions receive each reference through an Add method,
                    // so several reference elements under one owner are each passed on instead of
                    // overwriting.
                    this.currentSystemSignalGroup.AddSystemSignal( this.systemManager.GetSystemSignal( value ) );
                }

                if ( this.currentSignalUpdateDefinition != null )
                {
                    this.currentSignalUpdateDefinition.AddUpdatedSignal( this.systemManager.GetSystemSignal( value ) );
                }

                if ( this.currentSignalTiming != null )
                {
                    this.currentSignalTiming.SystemSignal = this.systemManager.GetSystemSignal( value );
                }

                // These four conditions are mutually exclusive: for example, isSourceSignalRef
                // false with isExcludeSignalRef true reaches only AddTargetExcludeSignal.
                if (this.currentIPduMapping != null && this.isSourceSignalRef && !this.isExcludeSignalRef)
                {
                    this.currentIPduMapping.AddSourceSignal(this.systemManager.GetSystemSignal(value));
                }

                if (this.currentIPduMapping != null && this.isSourceSignalRef && this.isExcludeSignalRef)
                {
                    this.currentIPduMapping.AddSourceExcludeSignal(this.systemManager.GetSystemSignal(value));
                }

                if (this.currentIPduMapping != null && !this.isSourceSignalRef && !this.isExcludeSignalRef)
                {
                    this.currentIPduMapping.AddTargetSignal(this.systemManager.GetSystemSignal(value));
                }

                if (this.currentIPduMapping != null && !this.isSourceSignalRef && this.isExcludeSignalRef)
                {
                    this.currentIPduMapping.AddTargetExcludeSignal(this.systemManager.GetSystemSignal(value));
                }

                // Signal mappings hold one signal per side and ignore the exclude flag, so a later
                // reference for the same side replaces the earlier one.
                if ( this.currentSignalMapping != null && this.isSourceSignalRef )
                {
                    this.currentSignalMapping.SourceSignal = this.systemManager.GetSystemSignal(value);
                }

                if ( this.currentSignalMapping != null && !this.isSourceSignalRef )
                {
                    this.currentSignalMapping.TargetSignal = this.systemManager.GetSystemSignal(value);
                }
            }
        }
    }
}
