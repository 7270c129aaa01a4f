/*
 * Turns the text of an ECU instance reference into an ECU instance object and attaches it to the
 * record the reference appeared in. Each constructor overload takes one of ten owner types
 * together with the system manager. The ElementValue setter then tests the owner fields in turn
 * and assigns the looked-up instance to the one that was filled, so one populator class serves
 * every kind of record that carries an ECU reference.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class EcuInstanceRefPopulator:DataPopulator
    {
        /// <summary>
        /// These are the owner slots. Each constructor fills exactly one of these ten fields and
        /// leaves the others null, and that is how the setter later tells which kind of record it
        /// is populating.
        /// </summary>
        private readonly IEcuInstanceName currentEcuInstanceName;
        private readonly IPduGroupDefinition currentPduGroupDefinition;
        private readonly ISubCluster currentSubCluster;
        private readonly ILinTpConnection currentLinTpConnection;
        private readonly IPduRMessageRouting currentPduRMessageRouting;
        private readonly IComMessageRouting currentComMessageRouting;
        private readonly IComSignalRouting currentComSignalRouting;
        private readonly ITpHighLevelRouting currentTpHighLevelRouting;
        private readonly ITpLowLevelRouting currentTpLowLevelRouting;
        private readonly IPncEcu currentPncEcu;

        private readonly ISystemManager systemManager;

        /// <summary>
        /// Every overload also keeps the system manager, because the setter needs it to look the
        /// instance up from the reference text.
        /// </summary>
        public EcuInstanceRefPopulator(IEcuInstanceName currentEcuInstanceName, ISystemManager systemManager)
        {
            this.currentEcuInstanceName = currentEcuInstanceName;
            this.systemManager = systemManager;
        }

        public EcuInstanceRefPopulator(IPduGroupDefinition currentPduGroupDefinition, ISystemManager systemManager)
        {
            this.currentPduGroupDefinition = currentPduGroupDefinition;
            this.systemManager = systemManager;
        }

        public EcuInstanceRefPopulator(ISubCluster currentSubCluster, ISystemManager systemManager)
        {
            this.currentSubCluster = currentSubCluster;
            this.systemManager = systemManager;
        }

        public EcuInstanceRefPopulator(ILinTpConnection currentLinTpConnection, ISystemManager systemManager)
        {
            this.currentLinTpConnection = currentLinTpConnection;
            this.systemManager = systemManager;
        }

        public EcuInstanceRefPopulator(IPduRMessageRouting currentPduRMessageRouting, ISystemManager systemManager)
        {
            this.currentPduRMessageRouting = currentPduRMessageRouting;
            this.systemManager = systemManager;
        }

        public EcuInstanceRefPopulator(IComMessageRouting currentComMessageRouting, ISystemManager systemManager)
        {
            this.currentComMessageRouting = currentComMessageRouting;
            this.systemManager = systemManager;
        }

        public EcuInstanceRefPopulator(IComSignalRouting currentComSignalRouting, ISystemManager systemManager)
        {
            this.currentComSignalRouting = currentComSignalRouting;
            this.systemManager = systemManager;
        }

        public EcuInstanceRefPopulator(ITpHighLevelRouting currentTpHighLevelRouting, ISystemManager systemManager)
        {
            this.currentTpHighLevelRouting = currentTpHighLevelRouting;
            this.systemManager = systemManager;
        }

        public EcuInstanceRefPopulator(ITpLowLevelRouting currentTpLowLevelRouting, ISystemManager systemManager)
        {
            this.currentTpLowLevelRouting = currentTpLowLevelRouting;
            this.systemManager = systemManager;
        }

        public EcuInstanceRefPopulator(IPncEcu currentPncEcu, ISystemManager systemManager)
        {
            this.currentPncEcu = currentPncEcu;
            this.systemManager = systemManager;
        }

        public override string ElementValue
        {
            set
            {
                // Only one owner field is non-null, so at most one branch below runs and the
                // lookup happens at most once per value. If the owner passed to the constructor
                // was null, no branch runs and the value is not stored anywhere.
                if (currentEcuInstanceName != null)
                {
                    currentEcuInstanceName.EcuInstance = systemManager.GetEcuInstance(value);
                }

                if (currentPduGroupDefinition != null)
                {
                    currentPduGroupDefinition.EcuInstance = systemManager.GetEcuInstance(value);
                }

                if (currentSubCluster != null)
                {
                    currentSubCluster.EcuInstance = systemManager.GetEcuInstance(value);
                }

                // The LIN TP connection is the one owner that stores the referenced ECU as its
                // LinSlave rather than in an EcuInstance property.
                if (currentLinTpConnection != null)
                {
                    currentLinTpConnection.LinSlave = systemManager.GetEcuInstance(value);
                }

                if (currentPduRMessageRouting != null)
                {
                    currentPduRMessageRouting.EcuInstance = systemManager.GetEcuInstance(value);
                }

                if (currentComMessageRouting != null)
                {
                    currentComMessageRouting.EcuInstance = systemManager.GetEcuInstance(value);
                }

                if (currentComSignalRouting != null)
                {
                    currentComSignalRouting.EcuInstance = systemManager.GetEcuInstance(value);
                }

                if (currentTpHighLevelRouting != null)
                {
                    currentTpHighLevelRouting.EcuInstance = systemManager.GetEcuInstance(value);
                }

                if (currentTpLowLevelRouting != null)
                {
                    currentTpLowLevelRouting.EcuInstance = systemManager.GetEcuInstance(value);
                }

                // The order of these checks does not change the outcome, since no two owner fields
                // are ever set together.
                if (currentPncEcu != null)
                {
                    currentPncEcu.EcuInstance = systemManager.GetEcuInstance(value);
                }
            }
        }
    }
}
