/*
 * Holds a fixed set of transport connection settings for one FlexRay physical channel. Every value
 * is taken in the constructor and only read back through getters, since no setters exist. ECU
 * registration is forwarded to an Extractable helper that is built with no nested extractables.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    class FlexRayIsoTpConnectionControl : Identifiable, IFlexRayIsoTpConnectionControl
    {
        /// <summary>
        /// Receives every RegisterEcu call and answers RegisteredEcus, because the object keeps no
        /// ECU list of its own.
        /// </summary>
        private readonly Extractable extractable;
        private readonly FlexRayPhysicalChannel parent;
        /// <summary>
        /// Each setting is nullable and readonly, so a null passed to the constructor is stored as
        /// null, not replaced by a default.
        /// </summary>
        private readonly TpAckType? ackType = null;
        private readonly long? maxAr = null;
        private readonly long? maxAs = null;
        private readonly long? maxBufferSize = null;
        private readonly long? maxFcWait = null;
        private readonly long? maxFrIf = null;
        private readonly long? maxNumberOfNPduPerCycle = null;
        private readonly long? maxRetries = null;
        private readonly long? separationCycleExponent = null;
        private readonly double? timeBr = null;
        private readonly double? timeBuffer = null;
        private readonly double? timeFrIf = null;
        private readonly double? timeoutAr = null;
        private readonly double? timeoutAs = null;
        private readonly double? timeoutBs = null;
        private readonly double? timeoutCr = null;

        /// <summary>
        /// The many same-typed nullable parameters are positional, so swapping two long or two
        /// double arguments at a call site still compiles and silently stores values under the
        /// wrong names. Callers must keep this exact order.
        /// </summary>
        public FlexRayIsoTpConnectionControl(FlexRayPhysicalChannel parent,
            string package, string shortName, string desc,
            TpAckType? ackType, long? maxAr, long? maxAs,
            long? maxBufferSize, long? maxFcWait, long? maxFrIf,
            long? maxNumberOfNPduPerCycle, long? maxRetries,
            long? separationCycleExponent, double? timeBr,
            double? timeBuffer, double? timeFrIf,
            double? timeoutAr, double? timeoutAs,
            double? timeoutBs, double? timeoutCr) :
            base(package, shortName, desc)
        {
            // The empty array hands the helper no nested extractables, unlike Unit, which hands
            // over its physical dimension.
            extractable = new Extractable(new IExtractable[0]);
            this.parent = parent;
            this.ackType = ackType;
            this.maxAr = maxAr;
            this.maxAs = maxAs;
            this.maxBufferSize = maxBufferSize;
            this.maxFcWait = maxFcWait;
            this.maxFrIf = maxFrIf;
            this.maxNumberOfNPduPerCycle = maxNumberOfNPduPerCycle;
            this.maxRetries = maxRetries;
            this.separationCycleExponent = separationCycleExponent;
            this.timeBr = timeBr;
            this.timeBuffer = timeBuffer;
            this.timeFrIf = timeFrIf;
            this.timeoutAr = timeoutAr;
            this.timeoutAs = timeoutAs;
            this.timeoutBs = timeoutBs;
            this.timeoutCr = timeoutCr;
        }

        // IExtractable
        public void RegisterEcu(IEcuInstance ecuInstance) => extractable.RegisterEcu(ecuInstance);
        public List<IEcuInstance> RegisteredEcus => extractable.RegisteredEcus;

        //IFlexRayIsoTpConnectionControl
        public IFlexRayPhysicalChannel Parent => parent;
        public TpAckType? AckType => ackType;
        public long? MaxAr => maxAr;
        public long? MaxAs => maxAs;
        public long? MaxBufferSize => maxBufferSize;
        public long? MaxFcWait => maxFcWait;
        public long? MaxFrIf => maxFrIf;
        public long? MaxNumberOfNPduPerCycle => maxNumberOfNPduPerCycle;
        public long? MaxRetries => maxRetries;
        public long? SeparationCycleExponent => separationCycleExponent;
        public double? TimeBr => timeBr;
        public double? TimeBuffer => timeBuffer;
        public double? TimeFrIf => timeFrIf;
        public double? TimeoutAr => timeoutAr;
        public double? TimeoutAs => timeoutAs;
        public double? TimeoutBs => timeoutBs;
        public double? TimeoutCr => timeoutCr;
    }
}
