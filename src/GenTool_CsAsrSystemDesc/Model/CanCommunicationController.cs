/*
 * Extends the base communication controller, built for an ECU instance, with twelve mutable
 * nullable settings: integer ones such as TimeSeg1 and TimeSeg2 as long values, and sample point,
 * sync jump width and Nm values as double or bool. Nothing is computed here, because each property
 * reads or writes its own backing field directly.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    class CanCommunicationController : CommunicationController, ICanCommunicationController
    {
        /// <summary>
        /// All twelve backing fields start as null and the constructor leaves them alone, so each
        /// stays null until its setter runs.
        /// </summary>
        private long? syncJumpWidth = null;
        private long? timeSeg1 = null;
        private long? timeSeg2 = null;
        private long? minNumberOfTimeQuantaPerBit = null;
        private long? maxNumberOfTimeQuantaPerBit = null;
        private double? minSamplePoint = null;
        private double? maxSamplePoint = null;
        private double? minSyncJumpWidth = null;
        private double? maxSyncJumpWidth = null;
        private double? nmMsgCycleOffset = null;
        private double? nmMsgReducedTime = null;
        private bool? nmUserDataEnabled = null;

        /// <summary>
        /// Only forwards to the base controller, so the CAN settings must be assigned afterwards
        /// through the properties.
        /// </summary>
        public CanCommunicationController(EcuInstance parent, string package, string shortName, string desc) :
            base(parent, package, shortName, desc)
            { }

        // ICanCommuncationController
        public long? SyncJumpWidth { get => syncJumpWidth; set => syncJumpWidth = value; }
        public long? TimeSeg1 { get => timeSeg1; set => timeSeg1 = value; }
        public long? TimeSeg2 { get => timeSeg2; set => timeSeg2 = value; }
        public long? MinNumberOfTimeQuantaPerBit { get => minNumberOfTimeQuantaPerBit; set => minNumberOfTimeQuantaPerBit = value; }
        public long? MaxNumberOfTimeQuantaPerBit { get => maxNumberOfTimeQuantaPerBit; set => maxNumberOfTimeQuantaPerBit = value; }
        public double? MinSamplePoint { get => minSamplePoint; set => minSamplePoint = value; }
        public double? MaxSamplePoint { get => maxSamplePoint; set => maxSamplePoint = value; }
        public double? MinSyncJumpWidth { get => minSyncJumpWidth; set => minSyncJumpWidth = value; }
        public double? MaxSyncJumpWidth { get => maxSyncJumpWidth; set => maxSyncJumpWidth = value; }
        public double? NmMsgCycleOffset { get => nmMsgCycleOffset; set => nmMsgCycleOffset = value; }
        public double? NmMsgReducedTime { get => nmMsgReducedTime; set => nmMsgReducedTime = value; }
        public bool? NmUserDataEnabled { get => nmUserDataEnabled; set => nmUserDataEnabled = value; }
    }
}
