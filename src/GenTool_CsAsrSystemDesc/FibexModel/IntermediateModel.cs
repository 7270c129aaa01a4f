/*
 * Holds the in-memory objects of a bus system description: clusters with their channels, timing
 * values and MAC multicast groups; ECUs with controllers, connectors, functions and diagnostic
 * addresses; controllers with CAN and FlexRay parameters; conversion scales; service interface
 * fields; and transport ECUs. Nearly all members are plain get/set holders whose nullable fields
 * stay null until assigned, so null means a value was not given. Child objects are made by
 * get-or-create lookups keyed by id (GetMacMulticastGroup, GetController, GetConnector), which
 * keep one instance per id within their owner. Cluster.Filter and ECU.Filter then prune the filled
 * objects to a chosen set of channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GenTool_CsAsrSystemDesc.FibexModel {
    /// <summary>
    /// Timing of a frame in a fixed slot: the slot id, base cycle and cycle repetition, each
    /// nullable until set, plus a FlexRayID string built from all three on demand.
    /// </summary>
    internal class AbsolutelyScheduledTiming : IAbsolutelyScheduledTiming {
        private SortedDictionary<string, string> desc;
        /// <summary>
        /// Null here means the value is unknown; FlexRayID writes placeholder characters for it
        /// rather than treating it as zero.
        /// </summary>
        private long? slotID = null;
        private long? baseCycle = null;
        private long? cycleRepetition = null;

        /// <summary>
        /// Leaves every value unset, so the FlexRayID of a new instance is "xxxxxxxx".
        /// </summary>
        public AbsolutelyScheduledTiming() {
        }

        public SortedDictionary<string, string> Desc {
            get {
                return desc;
            }
            set {
                desc = value;
            }
        }

        public long? SlotID {
            get {
                return slotID;
            }
            set {
                slotID = value;
            }
        }

        public long? BaseCycle {
            get {
                return baseCycle;
            }
            set {
                baseCycle = value;
            }
        }
        
        public long? CycleRepetition {
            get {
                return cycleRepetition;
            }
            set {
                cycleRepetition = value;
            }
        }

        /// <summary>
        /// Builds an eight-character key from the current fields on each read. The slot id is
        /// masked to its low 16 bits and written as four upper-case hex digits; base cycle and
        /// cycle repetition are each masked to their low 8 bits and written as two hex digits. A
        /// missing value becomes the same number of 'x' characters, so the length is always eight.
        /// Example: slot 5, base cycle 1, repetition 4 gives "00050104", and slot 5 with no base
        /// cycle gives "0005xx04".
        /// </summary>
        public string FlexRayID {
            get {
                string flexrayid = "";
                // The mask drops higher bits instead of widening the field: slot 0x12345 gives
                // "2345", and a negative slot such as -1 gives "FFFF".
                flexrayid += slotID != null ? ((((long)slotID) & 0xFFFF).ToString("X4")) : "xxxx";
                // A base cycle of 0x1FF is cut to "FF"; cycle repetition on the next line is
                // masked the same way.
                flexrayid += baseCycle != null ? ((((long)baseCycle) & 0xFF).ToString("X2")) : "xx";
                flexrayid += cycleRepetition != null ? ((((long)cycleRepetition) & 0xFF).ToString("X2")) : "xx";
                return flexrayid;
            }
        }
    }

    /// <summary>
    /// A named bus cluster holding its protocol, the channels that belong to it, a large set of
    /// nullable timing values and the MAC multicast groups created through it. The CAN, LIN, MOST,
    /// FlexRay and Ethernet flags are all derived from the single ProtocolType field, so at most
    /// one of them is true.
    /// </summary>
    internal class Cluster : NamedElement, ICluster {
        /// <summary>
        /// Every nullable value in the cluster stays null until set, which lets consumers tell a
        /// missing value apart from zero or false.
        /// </summary>
        private long? speed = null;
        private bool? isHighLowBitOrder = null;
        private BitCountingPolicy? bitCountingPolicy = null;
        // GenTool_CsAsrSystemDesc.IntermediateModel | BEGIN
        private string protocol = "";
        private ProtocolType? protocolType = null;
        private string protocolVersion = "";
        // GenTool_CsAsrSystemDesc.IntermediateModel | END
        private long? numberOfCycles = null;
        private long? maxFrameLength = null;
        /// <summary>
        /// Channels in the order AddChannel received them, duplicates included; Filter replaces
        /// this list with a new instance.
        /// </summary>
        private List<IChannel> refChannels = new List<IChannel>();

        #region cluster_coldStartAttempts
        private long? coldStartAttempts;
        #endregion cluster_coldStartAttempts

        private long? actionPointOffset = null;
        private long? dynamicSlotIdlePhase = null;
        private long? minislot = null;
        private long? minislotActionPointOffset = null;
        private long? nIT = null;
        private double? sampleClockPeriod = null;
        private long? staticSlot = null;
        private long? symbolWindow = null;
        private long? tSSTransmitter = null;
        private long? wakeUpSymbolRxIdle = null;
        private long? wakeUpSymbolRxLow = null;
        private long? wakeUpSymbolRxWindow = null;
        private long? wakeUpSymbolTxIdle = null;
        private long? wakeUpSymbolTxLow = null;
        private long? listenNoise = null;
        private long? macroPerCycle = null;
        private double? macrotick = null;
        private double? maxInitializationError = null;
        private long? maxWithoutClockCorrectionFatal = null;
        private long? maxWithoutClockCorrectionPassive = null;
        private long? networkManagementVectorLength = null;
        private long? numberOfMinislots = null;
        private long? numberOfStaticSlots = null;
        private long? offsetCorrectionStart = null;
        private long? payloadLengthStatic = null;
        private long? syncNodeMax = null;
        private long? casRxLowMax = null;
        private long? casRxLowMin = null;
        private double? bit = null;
        private long? cycle = null;
        private long? clusterDriftDamping = null;
        private double? offsetCorrectionMax = null;


        /// <summary>
        /// Passes the id to the base; every other value starts unset, and the channel list and
        /// group dictionary start empty.
        /// </summary>
        public Cluster(string id)
            : base(id) {
        }

        /// <summary>
        /// Keeps only the channels that also appear in the given list, preserving their existing
        /// order, and drops the rest. Membership is checked with List.Contains, so it goes by the
        /// channel objects' Equals, and a channel added twice and still wanted stays twice. An
        /// empty list removes every channel; a null list throws as soon as there is a channel to
        /// check.
        /// </summary>
        public void Filter(List<IChannel> channels) {
            List<IChannel> newChannels = new List<IChannel>();
            foreach (IChannel channel in refChannels) {
                if (channels.Contains(channel)) {
                    newChannels.Add(channel);
                }
            }
            // Clearing the old list before the swap also empties any list a caller got earlier
            // from Channels, because that getter hands out this list itself. Such holders must
            // read Channels again to see the filtered set.
            refChannels.Clear();
            refChannels = newChannels;
        }

        public long? Speed {
            get {
                return speed;
            }
            set {
                speed = value;
            }
        }

        public bool? IsHighLowBitOrder {
            get {
                return isHighLowBitOrder;
            }
            set {
                isHighLowBitOrder = value;
            }
        }

        public BitCountingPolicy? BitCountingPolicy {
            get {
                return bitCountingPolicy;
            }
            set {
                bitCountingPolicy = value;
            }
        }

        // GenTool_CsAsrSystemDesc.IntermediateModel | BEGIN
        public string Protocol {
            get {
                return protocol;
            }
            set {
                protocol = value;
            }
        }

        public ProtocolType? ProtocolType {
            get {
                return protocolType;
            }
            set {
                protocolType = value;
            }
        }

        public string ProtocolVersion {
            get {
                return protocolVersion;
            }
            set {
                protocolVersion = value;
            }
        }
        // GenTool_CsAsrSystemDesc.IntermediateModel | END

        public long? NumberOfCycles {
            get {
                return numberOfCycles;
            }
            set {
                numberOfCycles = value;
            }
        }

        public long? MaxFrameLength {
            get {
                return maxFrameLength;
            }
            set {
                maxFrameLength = value;
            }
        }

        /// <summary>
        /// Appends without looking for an existing entry, so adding the same channel twice lists it
        /// twice.
        /// </summary>
        public void AddChannel(IChannel channel) {
            refChannels.Add(channel);
        }

        /// <summary>
        /// Returns the live list, not a copy: a caller's changes to it change the cluster, until
        /// the next Filter swaps in a new list.
        /// </summary>
        public List<IChannel> Channels {
            get {
                return refChannels;
            }
        }

        /// <summary>
        /// False while no protocol type is set; otherwise true only when the type is CAN. The other
        /// four flags follow the same pattern, so a cluster whose ProtocolType is FlexRay reports
        /// FlexRay true and CAN, LIN, MOST and Ethernet false.
        /// </summary>
        public bool CAN {
            get {
                return protocolType != null && ((ProtocolType)protocolType) == GenTool_CsAsrSystemDesc.FibexModel.ProtocolType.CAN;
            }
        }

        public bool LIN {
            get {
                return protocolType != null && ((ProtocolType)protocolType) == GenTool_CsAsrSystemDesc.FibexModel.ProtocolType.LIN;
            }
        }

        public bool MOST {
            get {
                return protocolType != null && ((ProtocolType)protocolType) == GenTool_CsAsrSystemDesc.FibexModel.ProtocolType.MOST;
            }
        }

        public bool FlexRay {
            get {
                return protocolType != null && ((ProtocolType)protocolType) == GenTool_CsAsrSystemDesc.FibexModel.ProtocolType.FlexRay;
            }
        }

        public bool Ethernet {
            get {
                return protocolType != null && ((ProtocolType)protocolType) == GenTool_CsAsrSystemDesc.FibexModel.ProtocolType.Ethernet;
            }
        }
      
        #region cluster_coldStartAttempts
        /// <summary>
        /// Maximum number of cold-starts which a node may launch before re-integrating into an already initialized cluster (pColdStartAttempts) (see FlexRay 3.0.1 p.512, pColdStartAttempts) 
        /// </summary>
        public long? ColdStartAttempts {
            get {
                return coldStartAttempts;
            }
            set {
                coldStartAttempts = value;
            }
        }
        #endregion cluster_coldStartAttempts

        # region ClusterTiming
        /// <summary>
        /// These timing values are plain holders: the cluster never checks them against each other
        /// or against any range, so the ranges named in the summaries below are not enforced here.
        /// </summary>
        public long? ActionPointOffset {
            get {
                return actionPointOffset;
            }
            set {
                actionPointOffset = value;
            }
        }

        public long? DynamicSlotIdlePhase {
            get {
                return dynamicSlotIdlePhase;
            }
            set {
                dynamicSlotIdlePhase = value;
            }
        }

        public long? Minislot {
            get {
                return minislot;
            }
            set {
                minislot = value;
            }
        }

        public long? MinislotActionPointOffset {
            get {
                return minislotActionPointOffset;
            }
            set {
                minislotActionPointOffset = value;
            }
        }

        public long? NIT {
            get {
                return nIT;
            }
            set {
                nIT = value;
            }
        }

        public double? SampleClockPeriod {
            get {
                return sampleClockPeriod;
            }
            set {
                sampleClockPeriod = value;
            }
        }

        public long? StaticSlot {
            get {
                return staticSlot;
            }
            set {
                staticSlot = value;
            }
        }

        public long? SymbolWindow {
            get {
                return symbolWindow;
            }
            set {
                symbolWindow = value;
            }
        }

        public long? TSSTransmitter {
            get {
                return tSSTransmitter;
            }
            set {
                tSSTransmitter = value;
            }
        }

        public long? WakeUpSymbolRxIdle {
            get {
                return wakeUpSymbolRxIdle;
            }
            set {
                wakeUpSymbolRxIdle = value;
            }
        }

        public long? WakeUpSymbolRxLow {
            get {
                return wakeUpSymbolRxLow; ;
            }
            set {
                wakeUpSymbolRxLow = value;
            }
        }

        public long? WakeUpSymbolRxWindow {
            get {
                return wakeUpSymbolRxWindow;
            }
            set {
                wakeUpSymbolRxWindow = value;
            }
        }

        public long? WakeUpSymbolTxIdle {
            get {
                return wakeUpSymbolTxIdle;
            }
            set {
                wakeUpSymbolTxIdle = value;
            }
        }

        public long? WakeUpSymbolTxLow {
            get {
                return wakeUpSymbolTxLow;
            }
            set {
                wakeUpSymbolTxLow = value;
            }
        }


        #region listenNoise
        /// <summary>
        /// Number of minimum ListenNoise startup cycles. Valid values are in [2,16] (see FlexRay 3.0.1 p.510: pListenNoise).
        /// </summary>
        public long? ListenNoise {
            get {
                return listenNoise;
            }
            set {
                listenNoise = value;
            }
        }
        #endregion listenNoise

        #region macroPerCycle
        /// <summary>
        /// Number of Macroticks per communication cycle.(see FlexRay 3.0.1 p.510: gMacroPerCycke)
        /// </summary>
        public long? MacroPerCycle {
            get {
                return macroPerCycle;
            }
            set {
                macroPerCycle = value;
            }
        }
        #endregion macroPerCycle

        #region macrotick
        /// <summary>
        /// Duration of a macrotick.(see FlexRay 3.0.1 p.511: gdMacrotick)
        /// </summary>
        public double? Macrotick {
            get {
                return macrotick;
            }
            set {
                macrotick = value;
            }
        }
        #endregion macrotick

        #region maxInitializationError
        /// <summary>
        /// OPTIONAL! Maximum allowed deviation for forming a synchronous startup frame.(see FlexRay 3.0.1 p.511: pdMaxInitializationError)
        /// </summary>
        public double? MaxInitializationError {
            get {
                return maxInitializationError;
            }
            set {
                maxInitializationError = value;
            }
        }
        #endregion maxInitializationError

        #region maxWithoutClockCorrectionFatal
        /// <summary>
        /// Maximum loss of synchronization free consecutive cycles after valid startup (see FlexRay 3.0.1 p.512: pMaxWithoutClockCorrectionFatal)
        /// </summary>
        public long? MaxWithoutClockCorrectionFatal {
            get {
                return maxWithoutClockCorrectionFatal;
            }
            set {
                maxWithoutClockCorrectionFatal = value;
            }
        }
        #endregion maxWithoutClockCorrectionFatal

        #region maxWithoutClockCorrectionPassive
        /// <summary>
        /// Maximum loss of synchronization free consecutive cycles after valid startup (see FlexRay 3.0.1 p.512: pMaxWithoutClockCorrectionPassive)
        /// </summary>
        public long? MaxWithoutClockCorrectionPassive {
            get {
                return maxWithoutClockCorrectionPassive;
            }
            set {
                maxWithoutClockCorrectionPassive = value;
            }
        }
        #endregion maxWithoutClockCorrectionPassive

        #region networkManagementVectorLength
        /// <summary>
        /// Configured network management vector length. !OPTIONAL!  (see FlexRay 3.0.1 p.512: pNMVectorLength)
        /// </summary>
        public long? NetworkManagementVectorLength {
            get {
                return networkManagementVectorLength;
            }
            set {
                networkManagementVectorLength = value;
            }
        }
        #endregion networkManagementVectorLength

        #region numberOfMinislots
        /// <summary>
        /// Configured number of minislots.(see FlexRay 3.0.1 p.513: gNumberOfMinislots)
        /// </summary>
        public long? NumberOfMinislots {
            get {
                return numberOfMinislots;
            }
            set {
                numberOfMinislots = value;
            }
        }
        #endregion numberOfMinislots

        #region numberOfStaticSlots
        /// <summary>
        ///  Configured number of static slots.(see FlexRay 3.0.1 p.513: gNumberOfStaticSlots)
        /// </summary>
        public long? NumberOfStaticSlots {
            get {
                return numberOfStaticSlots;
            }
            set {
                numberOfStaticSlots = value;
            }
        }
        #endregion numberOfStaticSlots


        #region offsetCorrectionStart
        /// <summary>
        /// Start of the offset correction phase within the NIT, expressed as a number of macroticks from the beginning of the communication cycle on the Channel (see FlexRay 3.0.1 p.513: gOffsetCorrectionStart)
        /// </summary>
        public long? OffsetCorrectionStart {
            get {
                return offsetCorrectionStart;
            }
            set {
                offsetCorrectionStart = value;
            }
        }
        #endregion offsetCorrectionStart

        #region payloadLength_static
        /// <summary>
        /// Configured static payload length in [0,127] (see FlexRay 3.0.1 p.513: gPayloadLengthStatic)
        /// </summary>
        public long? PayloadLengthStatic {
            get {
                return payloadLengthStatic;
            }
            set {
                payloadLengthStatic = value;
            }
        }
        #endregion payloadLength_static

        #region syncNodeMax
        /// <summary>
        /// Maximum number of nodes transmitting sync frames. Valid values are in [2, 15].(see FlexRay 3.0.1 p.514: pSyncNodeMax)
        /// </summary>
        public long? SyncNodeMax {
            get {
                return syncNodeMax;
            }
            set {
                syncNodeMax = value;
            }
        }
        #endregion syncNodeMax

        #region casRxLowMax
        /// <summary>
        /// Integer in [67,99] to detect a CAS
        /// </summary>
        public long? CasRxLowMax {
            get {
                return casRxLowMax;
            }
            set {
                casRxLowMax = value;
            }
        }
        #endregion casRxLowMax

        #region casRxLowMin
        /// <summary>
        /// Integer in [33,66] to detect a CAS   (see Flexray 3.0.1 p.514: cSamplesPerMicrotick)
        /// </summary>
        public long? CasRxLowMin {
            get {
                return casRxLowMin;
            }
            set {
                casRxLowMin = value;
            }
        }
        #endregion casRxLowMin

        #region bit
        /// <summary>
        /// Duration of a bit in [sec] 
        /// </summary>
        public double? Bit {
            get {
                return bit;
            }
            set {
                bit = value;
            }
        }
        #endregion bit

        #region cycle
        /// <summary>
        /// Cycle time in [microsec]
        /// </summary>
        public long? Cycle {
            get {
                return cycle;
            }
            set {
                cycle = value;
            }
        }
        #endregion cycle

        #region clusterDriftDamping
        /// <summary>
        /// Drift rate adjustment in network idle time as number of macroticks.(see FlexRay 3.0.1 p.514: pClusterDriftDamping)
        /// </summary>
        public long? ClusterDriftDamping {
            get {
                return clusterDriftDamping;
            }
            set {
                clusterDriftDamping = value;
            }
        }
        #endregion clusterDriftDamping

        #region offsetCorrectionMax
        /// <summary>
        /// Maximum time interval between the midpoints of two macroticks which may be considered as error free (see FlexRay 3.0.1 p.514: pMacroTicksxMicroPerCycle)
        /// </summary>
        public double? OffsetCorrectionMax {
            get {
                return offsetCorrectionMax;
            }
            set {
                offsetCorrectionMax = value;
            }
        }
        #endregion offsetCorrectionMax

        #endregion ClusterTiming
             
        #region MacMulticastGroup
        /// <summary>
        /// Multicast groups of this cluster keyed by id; entries are added only through
        /// GetMacMulticastGroup, and none are removed.
        /// </summary>
        private readonly Dictionary<string, MacMulticastGroup> allMacMulticastGroups = new Dictionary<string, MacMulticastGroup>();

        /// <summary>
        /// Builds a fresh list from the dictionary's values on each call, so adding to or removing
        /// from the returned list does not change the cluster. The order is the dictionary's
        /// enumeration order, not sorted by id.
        /// </summary>
        public List<IMacMulticastGroup> MacMulticastGroups {
            get {
                List<IMacMulticastGroup> groups = new List<IMacMulticastGroup>();
                foreach (KeyValuePair<string, MacMulticastGroup> current in allMacMulticastGroups) {
                    groups.Add(current.Value);
                }
                return groups;
            }
        }

        /// <summary>
        /// Returns the group already stored for the id, or else creates one with this cluster as
        /// its parent, stores it and returns it, so repeated calls with the same id give the same
        /// object. A null id makes the dictionary throw ArgumentNullException.
        /// </summary>
        public IMacMulticastGroup GetMacMulticastGroup(string id) {
            MacMulticastGroup result;
            if (allMacMulticastGroups.TryGetValue(id, out result)) {
                return result;
            }
            result = new MacMulticastGroup(this, id);
            allMacMulticastGroups.Add(id, result);
            return result;
        }
        #endregion MacMulticastGroup
    }



    // value format: <f>*(<v>)   f = factor, v = variable
    // factor can be:
    //   <f> = <double> |
    //         LINEAR |
    //         SQRT_AND_POW |
    //         EXP_AND_LOG
    // variable (v) can be:
    //   PHYS  = the measured value/ the time value expressed_in INCREMENT units  |
    //   INCR  = the system variable gdMicrotickOffsetMax |
    //   TICK  = the system variable gdMicrotick |
    //   CYCLE = the system variable gdCycleOffsetMax |
    //   LIMIT = premultiply indicator
    //   INVERSE = premultiply indicator
    //   MAX = premultiply indicator
    internal class CompuScale : ICompuConst, ICompuRationalCoeffs, ICompuScale {
        /// <summary>
        /// One scale of a value conversion: a label, descriptions, a bit mask, lower and upper
        /// limits each with its own interval type, a constant value V with its text VT, and
        /// rational coefficients held as numerator and denominator lists.
        /// </summary>
        private string shortLabel = "";
        private string descCode = "";
        private SortedDictionary<string, string> desc;
        private long? mask = null;
        /// <summary>
        /// A null limit means no bound was given; the interval types are stored separately and can
        /// be set or null regardless of whether the limit values are.
        /// </summary>
        private double? lowerLimit = null;
        private IntervalType? lowerLimitIntervalType = null;
        private double? upperLimit = null;
        private IntervalType? upperLimitIntervalType = null;
        /// <summary>
        /// V and VT hold the constant form of the scale; the class does not require either to be
        /// set, nor does it check them against the rational coefficients.
        /// </summary>
        private double? v = null;
        private string vt = "";
        /// <summary>
        /// The coefficient lists are created once and never replaced, and callers fill them in
        /// place through CompuNumerator and CompuDenominator. Nothing here requires the two lists
        /// to have matching lengths.
        /// </summary>
        private readonly List<double> compuNumerator = new List<double>();
        private readonly List<double> compuDenominator = new List<double>();


        public CompuScale() {
        }

        public string ShortLabel {
            get {
                return shortLabel;
            }
            set {
                shortLabel = value;
            }
        }

        public SortedDictionary<string, string> Desc {
            get {
                return desc;
            }
            set {
                desc = value;
            }
        }

        public string DescCode {
            get {
                return descCode;
            }
            set {
                descCode = value;
            }
        }

        public long? Mask {
            get {
                return mask;
            }
            set {
                mask = value;
            }
        }

        public double? LowerLimit {
            get {
                return lowerLimit;
            }
            set {
                lowerLimit = value;
            }
        }

        public IntervalType? LowerLimitIntervalType {
            get {
                return lowerLimitIntervalType;
            }
            set {
                lowerLimitIntervalType = value;
            }
        }

        public double? UpperLimit {
            get {
                return upperLimit ;
            }
            set {
                upperLimit = value;
            }
        }

        public IntervalType? UpperLimitIntervalType {
            get {
                return upperLimitIntervalType;
            }
            set {
                upperLimitIntervalType = value;
            }
        }

        /// <summary>
        /// The scale implements the constant view itself, so this returns the same object, and
        /// setting V or VT through that view changes this scale.
        /// </summary>
        public ICompuConst CompuConst {
            get {
                return this;
            }
        }

        public double? V {
            get {
                return v;
            }
            set {
                v = value;
            }
        }

        public string VT {
            get {
                return vt;
            }
            set {
                vt = value;
            }
        }

        /// <summary>
        /// Like CompuConst, this returns this object, so the numerator and denominator seen through
        /// it are this scale's own lists.
        /// </summary>
        public ICompuRationalCoeffs CompuRationalCoeffs {
            get {
                return this;
            }
        }

        public List<double> CompuNumerator {
            get {
                return compuNumerator;
            }
        }

        public List<double> CompuDenominator {
            get {
                return compuDenominator;
            }
        }
    }


    /// <summary>
    /// A named multicast group tied to the cluster that created it. The parent is fixed at
    /// construction and exposed only as ICluster; the address string starts empty.
    /// </summary>
    internal class MacMulticastGroup : NamedElement, IMacMulticastGroup {
        private readonly Cluster parent;
        private string macMulticastAddress = "";

        /// <summary>
        /// Called by Cluster.GetMacMulticastGroup with the creating cluster; the parent is stored
        /// as the concrete Cluster even though callers see it as ICluster.
        /// </summary>
        public MacMulticastGroup(Cluster parent, string id)
            : base(id) {
            this.parent = parent;
        }

        public ICluster Parent {
            get {
                return parent;
            }
        }

        public string MacMulticastAddress {
            get {
                return macMulticastAddress;
            }
            set {
                macMulticastAddress = value;
            }
        }
    }

    /// <summary>
    /// A named ECU holding its master, diagnostic addressing in two parallel forms (plain numbers
    /// and ITpAddress objects), the functions it runs, and its controllers and connectors in
    /// id-keyed dictionaries. Controllers are created here on demand; connectors are obtained from
    /// the SystemManager given at construction and then marked with this ECU as Parent.
    /// </summary>
    internal class ECU : NamedElement, IECU {
        private readonly SystemManager systemManager;
        private IECU master;

        /// <summary>
        /// Each address exists both as a nullable number and as an ITpAddress. The two are separate
        /// fields, so setting one never updates the other.
        /// </summary>
        private long? responseAddress = null;
        private ITpAddress responseAddress30 = null;

        /// <summary>
        /// Numeric diagnostic addresses sorted ascending by address, each paired with its
        /// addressing type; a given address appears at most once.
        /// </summary>
        private readonly SortedDictionary<long, AddressingType> diagnosticAddresses = new SortedDictionary<long, AddressingType>();
        /// <summary>
        /// The ITpAddress-keyed counterpart of the numeric addresses; key equality and hashing come
        /// from the address type, and enumeration order is not defined.
        /// </summary>
        private readonly Dictionary<ITpAddress, AddressingType> diagnosticAddresses30 = new Dictionary<ITpAddress, AddressingType>();

        private long? physicalAddress = null;
        private ITpAddress physicalAddress30 = null;

        private long? functionalAddress = null;
        private ITpAddress functionalAddress30 = null;
        private readonly List<IFunction> refFunctions = new List<IFunction>();

        /// <summary>
        /// These dictionaries are not readonly because Filter swaps in new instances.
        /// </summary>
        private Dictionary<string, Controller> allControllers = new Dictionary<string, Controller>();
        private Dictionary<string, IConnector> allConnectors = new Dictionary<string, IConnector>();

        /// <summary>
        /// The system manager is kept for the ECU's lifetime and used only by GetConnector, to
        /// obtain connectors not yet held here.
        /// </summary>
        public ECU(SystemManager systemManager, string id)
            : base(id) {
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Prunes this ECU to the given channels in two passes: first it keeps each connector whose
        /// Channel is in the list, then it keeps each controller that at least one kept connector
        /// refers to. The connectors must go first, because a controller's survival is judged only
        /// against the kept connectors. Example: connectors A on channel 1 and B on channel 2 both
        /// use controller C. Filtering to channel 2 keeps B and C; filtering to channel 3 removes
        /// A, B and C.
        /// </summary>
        public void Filter(List<IChannel> channels) {
            Dictionary<string, Controller> newControllers = new Dictionary<string, Controller>();
            Dictionary<string, IConnector> newConnectors = new Dictionary<string, IConnector>();
            foreach (KeyValuePair<string, IConnector> currentConnector in allConnectors) {
                if (channels.Contains(currentConnector.Value.Channel)) {
                    newConnectors.Add(currentConnector.Key, currentConnector.Value);
                }
            }
            foreach (KeyValuePair<string, Controller> currentController in allControllers) {
                // Compares connector.Controller with the stored controller by reference through
                // the interface type, so only the instance that GetController created counts as a
                // match.
                foreach (IConnector connector in newConnectors.Values) {
                    if (connector.Controller == currentController.Value) {
                        newControllers.Add(currentController.Key, currentController.Value);
                        // Stops at the first match so that a controller used by several connectors
                        // is added once; a second Add with the same key would throw.
                        break;
                    }
                }
            }
            // The lists handed out by Controllers and Connectors are copies, so holders of earlier
            // lists keep the pre-filter entries; only later reads see the pruned set.
            allControllers.Clear();
            allConnectors.Clear();
            allControllers = newControllers;
            allConnectors = newConnectors;
        }

        #region Master
        /// <summary>
        /// Stored as given; nothing here checks that the master differs from this ECU.
        /// </summary>
        public IECU Master {
            get {
                return master;
            }
            set {
                master = value;
            }
        }
        #endregion Master

        #region ResponseAddress
        public long? ResponseAddress {
            get {
                return responseAddress;
            }
            set {
                responseAddress = value;
            }
        }
        #endregion ResponseAddress

        #region diagnostic addresses
        /// <summary>
        /// Returns the live sorted dictionary and has no setter, so callers add entries through it;
        /// Add with an address already present throws, while the indexer overwrites.
        /// </summary>
        public SortedDictionary<long, AddressingType> DiagnosticAddresses {
            get {
                return diagnosticAddresses;
            }
        }
        #endregion diagnostic addresses

        #region PhysicalAddress
        public long? PhysicalAddress {
            get {
                return physicalAddress;
            }
            set {
                physicalAddress = value;
            }
        }
        #endregion PhysicalAddress

        #region FunctionalAddress
        public long? FunctionalAddress {
            get {
                return functionalAddress;
            }
            set {
                functionalAddress = value;
            }
        }
        #endregion FunctionalAddress

        /* new / 3.0.0 */

        #region ResponseAddress
        public ITpAddress ResponseAddress30 {
            get {
                return responseAddress30;
            }
            set {
                responseAddress30 = value;
            }
        }
        #endregion ResponseAddress

        #region diagnostic addresses
        /// <summary>
        /// Live dictionary as well; it is kept separately from the numeric DiagnosticAddresses, and
        /// nothing here copies entries between the two.
        /// </summary>
        public Dictionary<ITpAddress, AddressingType> DiagnosticAddresses30 {
            get {
                return diagnosticAddresses30;
            }
        }
        #endregion diagnostic addresses

        #region PhysicalAddress
        public ITpAddress PhysicalAddress30 {
            get {
                return physicalAddress30;
            }
            set {
                physicalAddress30 = value;
            }
        }
        #endregion PhysicalAddress

        #region FunctionalAddress
        public ITpAddress FunctionalAddress30 {
            get {
                return functionalAddress30;
            }
            set {
                functionalAddress30 = value;
            }
        }
        #endregion FunctionalAddress

        
        #region functions
        /// <summary>
        /// Appends with no duplicate check; Functions returns this same list, so callers can also
        /// change it directly.
        /// </summary>
        public void AddFunction(IFunction function) {
            refFunctions.Add(function);
        }

        public List<IFunction> Functions {
            get { return refFunctions; }
        }
        #endregion functions

        #region Controller

        /// <summary>
        /// Get-or-create by id: returns the stored controller, or else creates one with that id and
        /// stores it so that later calls and Filter see it. The new controller is not linked to any
        /// connector here.
        /// </summary>
        public IController GetController(string id) {
            Controller result;
            if (allControllers.TryGetValue(id, out result)) {
                return result;
            }
            result = new Controller(id);
            allControllers.Add(id, result);
            return result;
        }

        /// <summary>
        /// Copies the values into a new list on each call. Despite the local name, the list is not
        /// sorted; it follows the dictionary's enumeration order.
        /// </summary>
        public List<IController> Controllers {
            get {
                List<IController> sorted = new List<IController>();
                foreach (KeyValuePair<string, Controller> current in allControllers) {
                    sorted.Add(current.Value);
                }
                return sorted;
            }
        }
        #endregion Controller

        #region Connector
        /// <summary>
        /// Returns this ECU's connector for the id if it has one; otherwise it asks the system
        /// manager for the connector with that id, sets its Parent to this ECU, and caches it so
        /// the next call finds it without going back to the system manager.
        /// </summary>
        public IConnector GetConnector(string id) {
            IConnector result;
            if (allConnectors.TryGetValue(id, out result)) {
                return result;
            }
            result = systemManager.GetConnector(id);
            // Parent is set before the connector is stored, so every connector held by this ECU
            // points back to it; an exception raised before Add leaves the dictionary unchanged.
            result.Parent = this;
            allConnectors.Add(id, result);
            return result;
        }

        public List<IConnector> Connectors {
            get {
                List<IConnector> sorted = new List<IConnector>();
                foreach (KeyValuePair<string, IConnector> current in allConnectors) {
                    sorted.Add(current.Value);
                }
                return sorted;
            }
        }
        #endregion Connector
    }

    /// <summary>
    /// A named communication controller holding CAN bit timing and FlexRay parameters side by side
    /// in nullable fields. Its CAN and FlexRay flags are inferred from which of those fields have
    /// been set rather than stored.
    /// </summary>
    internal class Controller : NamedElement, IController {
        /// <summary>
        /// Unlike the key slot values, this flag is a plain bool defaulting to false, so it makes
        /// FlexRay true only when a caller explicitly sets KeySlotUsage_None to true.
        /// </summary>
        private bool keySlotUsage_None = false;
        private long? timeSeg0 = null;
        private long? timeSeg1 = null;
        private long? syncJumpWidth = null;

        private long? keySlotUsage_StartupSync = null;
        private long? keySlotUsage_Sync = null;
        private long? maxDynamicPayloadLength = null;
        private long? clusterDriftDamping = null;
        private long? decodingCorrection = null;
        private long? listenTimeout = null;
        private long? maxDrift = null;
        private long? externOffsetCorrection = null;
        private long? externRateCorrection = null;
        private long? latestTx = null;
        private long? microPerCycle = null;
        private long? offsetCorrectionOut = null;
        private long? rateCorrectionOut = null;
        private long? samplesPerMicrotick = null;
        private long? delayCompensationA = null;
        private long? delayCompensationB = null;
        private long? wakeUpPattern = null;
        private bool? allowHaltDueToClock = null;
        private long? allowPassiveToActive = null;
        private long? acceptedStartupRange = null;
        private long? macroInitialOffsetA = null;
        private long? macroInitialOffsetB = null;
        private long? microInitialOffsetA = null;
        private long? microInitialOffsetB = null;
        private bool? singleSlotEnabled = null;
        private double? microtick = null;
        private double? microPerMacroNom = null;

        /// <summary>
        /// A new controller has no values set, so CAN and FlexRay both report false until a
        /// relevant field is assigned.
        /// </summary>
        public Controller(string id)
            : base(id) {
        }

        /// <summary>
        /// True as soon as any one of the three CAN timing values is set, even if the other two are
        /// missing; setting all three back to null makes it false again. Example: with only
        /// SyncJumpWidth set, it is true.
        /// </summary>
        public bool CAN {
            get {
                return timeSeg0 != null || timeSeg1 != null || syncJumpWidth != null;
            }
        }

        public long? TimeSeg0 {
            get {
                return timeSeg0;
            }
            set {
                timeSeg0 = value;
            }
        }

        public long? TimeSeg1 {
            get {
                return timeSeg1;
            }
            set {
                timeSeg1 = value;
            }
        }

        public long? SyncJumpWidth {
            get {
                return syncJumpWidth;
            }
            set {
                syncJumpWidth = value;
            }
        }

        #region FlexRay-------------------------------------------------------
        /// <summary>
        /// True when either key slot value is set or KeySlotUsage_None is true. This flag and CAN
        /// are independent: a controller with both CAN timing and a key slot value reports both,
        /// and one with none of these fields reports neither. The other FlexRay values below do not
        /// affect it, so a controller with only MaxDrift set reports FlexRay false.
        /// </summary>
        public bool FlexRay {
            get {
                return (keySlotUsage_StartupSync != null || keySlotUsage_Sync != null || keySlotUsage_None);
            }
        }
        // GenTool_CsAsrSystemDesc.IntermediateModel | BEGIN
        public long? KeySlotUsage_StartupSync {
            get {
                return keySlotUsage_StartupSync;
            }
            set {
                keySlotUsage_StartupSync = value;
            }
        }

        public long? KeySlotUsage_Sync {
            get {
                return keySlotUsage_Sync;
            }
            set {
                keySlotUsage_Sync = value;
            }
        }

        public bool KeySlotUsage_None {
            get {
                return keySlotUsage_None;
            }
            set {
                keySlotUsage_None = value;
            }
        }
        // GenTool_CsAsrSystemDesc.IntermediateModel | END

        public long? MaxDynamicPayloadLength {
            get {
                return maxDynamicPayloadLength;
            }
            set {
                maxDynamicPayloadLength = value;
            }
        }

        /// <summary>
        /// This controller-level value is stored apart from Cluster.ClusterDriftDamping; nothing
        /// here copies or compares the two.
        /// </summary>
        public long? ClusterDriftDamping {
            get {
                return clusterDriftDamping;
            }
            set {
                clusterDriftDamping = value;
            }
        }

        public long? DecodingCorrection {
            get {
                return decodingCorrection;
            }
            set {
                decodingCorrection = value;
            }
        }

        public long? ListenTimeout {
            get {
                return listenTimeout;
            }
            set {
                listenTimeout = value;
            }
        }

        public long? MaxDrift {
            get {
                return maxDrift;
            }
            set {
                maxDrift = value;
            }
        }

        public long? ExternOffsetCorrection {
            get {
                return externOffsetCorrection;
            }
            set {
                externOffsetCorrection = value;
            }
        }

        public long? ExternRateCorrection {
            get {
                return externRateCorrection;
            }
            set {
                externRateCorrection = value;
            }
        }

        public long? LatestTx {
            get {
                return latestTx;
            }
            set {
                latestTx = value;
            }
        }

        public long? MicroPerCycle {
            get {
                return microPerCycle;
            }
            set {
                microPerCycle = value;
            }
        }

        public long? OffsetCorrectionOut {
            get {
                return offsetCorrectionOut;
            }
            set {
                offsetCorrectionOut = value;
            }
        }

        public long? RateCorrectionOut {
            get {
                return rateCorrectionOut;
            }
            set {
                rateCorrectionOut = value;
            }
        }

        public long? SamplesPerMicrotick {
            get {
                return samplesPerMicrotick;
            }
            set {
                samplesPerMicrotick = value;
            }
        }

        public long? DelayCompensationA {
            get {
                return delayCompensationA;
            }
            set {
                delayCompensationA = value;
            }
        }

        public long? DelayCompensationB {
            get {
                return delayCompensationB;
            }
            set {
                delayCompensationB = value;
            }
        }

        public long? WakeUpPattern {
            get {
                return wakeUpPattern;
            }
            set {
                wakeUpPattern = value;
            }
        }

        public bool? AllowHaltDueToClock {
            get {
                return allowHaltDueToClock;
            }
            set {
                allowHaltDueToClock = value;
            }
        }

        public long? AllowPassiveToActive {
            get {
                return allowPassiveToActive;
            }
            set {
                allowPassiveToActive = value;
            }
        }

        public long? AcceptedStartupRange {
            get {
                return acceptedStartupRange;
            }
            set {
                acceptedStartupRange = value;
            }
        }

        public long? MacroInitialOffsetA {
            get {
                return macroInitialOffsetA;
            }
            set {
                macroInitialOffsetA = value;
            }
        }

        public long? MacroInitialOffsetB {
            get {
                return macroInitialOffsetB;
            }
            set {
                macroInitialOffsetB = value;
            }
        }

        public long? MicroInitialOffsetA {
            get {
                return microInitialOffsetA;
            }
            set {
                microInitialOffsetA = value;
            }
        }

        public long? MicroInitialOffsetB {
            get {
                return microInitialOffsetB;
            }
            set {
                microInitialOffsetB = value;
            }
        }

        public bool? SingleSlotEnabled {
            get {
                return singleSlotEnabled;
            }
            set {
                singleSlotEnabled = value;
            }
        }

        public double? Microtick {
            get {
                return microtick;
            }
            set {
                microtick = value;
            }
        }

        public double? MicroPerMacroNom {
            get {
                return microPerMacroNom;
            }
            set {
                microPerMacroNom = value;
            }
        }
        #endregion ------------------------------------------------------------
    }

    /// <summary>
    /// A named field of a service interface, holding its data type, its byte order and the numeric
    /// identifiers of its getter, setter and notifier.
    /// </summary>
    internal class Field : NamedElement, IField {
        private readonly ServiceInterface parent;
        private IDatatype datatype;
        private bool? isHighLowByteOrder = null;
        // GenTool_CsAsrSystemDesc.IntermediateModel | BEGIN
        private long? getterMethodIdentifier = null;
        /// <summary>
        /// The three identifiers are independent, so any one can be set without the others, and no
        /// uniqueness between them is checked.
        /// </summary>
        private long? setterMethodIdentifier = null;
        private long? notifierNotificationIdentifier = null;
        // GenTool_CsAsrSystemDesc.IntermediateModel | END

        public Field(ServiceInterface parent, string id)
            : base(id) {
            // The parent comes only from the constructor and has no setter, so a field stays with
            // the interface it was created for.
            this.parent = parent;
        }

        public IServiceInterface Parent {
            get {
                return parent;
            }
        }

        public IDatatype Datatype {
            get {
                return datatype;
            }
            set {
                datatype = value;
            }
        }

        public bool? IsHighLowByteOrder {
            get {
                return isHighLowByteOrder;
            }
            set {
                isHighLowByteOrder = value;
            }
        }

        // GenTool_CsAsrSystemDesc.IntermediateModel | BEGIN
        public long? GetterMethodIdentifier {
            get {
                return getterMethodIdentifier;
            }
            set {
                getterMethodIdentifier = value;
            }
        }

        public long? SetterMethodIdentifier {
            get {
                return setterMethodIdentifier;
            }
            set {
                setterMethodIdentifier = value;
            }
        }

        public long? NotifierNotificationIdentifier {
            get {
                return notifierNotificationIdentifier;
            }
            set {
                notifierNotificationIdentifier = value;
            }
        }
        // GenTool_CsAsrSystemDesc.IntermediateModel | END
    }

    /// <summary>
    /// A named transport-layer entry that links to an ECU and holds the main function cycle time as
    /// text. The ECU link is null until set; the cycle time starts as an empty string and is not
    /// parsed here.
    /// </summary>
    internal class TpEcu : NamedElement, ITpEcu {
        private IECU ecu;
        private string cycleTimeMainFunction = "";

        public TpEcu(string id)
            : base(id) {
        }

        public string CycleTimeMainFunction {
            get {
                return cycleTimeMainFunction;
            }
            set {
                cycleTimeMainFunction = value;
            }
        }

        public IECU ECU {
            get {
                return ecu;
            }
            set {
                ecu = value;
            }
        }
    }
}
