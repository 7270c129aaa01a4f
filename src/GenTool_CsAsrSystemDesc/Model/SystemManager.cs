/*
 * Holds one process-wide system description together with registries for the communication and
 * data-type elements created under it. A private constructor wraps a System object, and the
 * identity, release and PNC vector properties pass straight through to it; two static factories
 * build that object once and return the same one afterward. Each element kind has its own sorted
 * dictionary, a Create method that refuses a duplicate key by returning null, a Get method that
 * returns null on a miss, and a list property that copies the values in key order. Several Create
 * methods take earlier elements as arguments, so dimensions, units, compu methods, types and
 * literals are built before whatever refers to them.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    public sealed class SystemManager : ISystem, IIdentifiable
    {
        /// <summary>
        /// Wrapped System object holding identity, release and PNC vector settings. Every identity
        /// property and the long-name and description methods of this class forward to it, so
        /// SystemManager keeps no copy of those values.
        /// </summary>
        private readonly System system;
        /// <summary>
        /// The single shared SystemManager. It stays null until CreateInstance31 or
        /// CreateInstance32 first runs, and from then on both factories return this same object.
        /// </summary>
        private static SystemManager instance;
        /// <summary>
        /// Each registry below maps a key to one created element. The key is the shortName for most
        /// kinds. It is shortName plus suffix for frames, PDUs and ISignals, and the upper-cased
        /// shortName for ECU instances. SortedDictionary with string keys uses the default string
        /// comparer, so enumeration and every list property come out in sorted key order, not
        /// creation order.
        /// </summary>
        private readonly SortedDictionary<string, PncMapping> allPncMappings = new SortedDictionary<string, PncMapping>();
        private readonly SortedDictionary<string, CanCluster> allCanClusters = new SortedDictionary<string, CanCluster>();
        private readonly SortedDictionary<string, LinCluster> allLinClusters = new SortedDictionary<string, LinCluster>();
        private readonly SortedDictionary<string, FlexRayCluster> allFlexRayClusters = new SortedDictionary<string, FlexRayCluster>();
        private readonly SortedDictionary<string, EcuInstance> allEcuInstances = new SortedDictionary<string, EcuInstance>();
        private readonly SortedDictionary<string, Gateway> allGateways = new SortedDictionary<string, Gateway>();
        private readonly SortedDictionary<string, IPduGroup> allIPduGroups = new SortedDictionary<string, IPduGroup>();
        private readonly SortedDictionary<string, Frame> allFrames = new SortedDictionary<string, Frame>();
        private readonly SortedDictionary<string, SubstitutionFrame> allSubstitutionFrames = new SortedDictionary<string, SubstitutionFrame>();
        private readonly SortedDictionary<string, SignalIPdu> allSignalIPdus = new SortedDictionary<string, SignalIPdu>();
        private readonly SortedDictionary<string, MultiplexedIPdu> allMultiplexedIPdus = new SortedDictionary<string, MultiplexedIPdu>();
        private readonly SortedDictionary<string, DcmIPdu> allDcmIPdus = new SortedDictionary<string, DcmIPdu>();
        private readonly SortedDictionary<string, NmPdu> allNmPdus = new SortedDictionary<string, NmPdu>();
        private readonly SortedDictionary<string, NPdu> allNPdus = new SortedDictionary<string, NPdu>();
        private readonly SortedDictionary<string, ISignal> allISignals = new SortedDictionary<string, ISignal>();
        private readonly SortedDictionary<string, BooleanType> allBooleanTypes = new SortedDictionary<string, BooleanType>();
        private readonly SortedDictionary<string, OpaqueType> allOpaqueTypes = new SortedDictionary<string, OpaqueType>();
        private readonly SortedDictionary<string, IntegerType> allIntegerTypes = new SortedDictionary<string, IntegerType>();
        private readonly SortedDictionary<string, RealType> allRealTypes = new SortedDictionary<string, RealType>();
        private readonly SortedDictionary<string, CharType> allCharTypes = new SortedDictionary<string, CharType>();
        private readonly SortedDictionary<string, StringType> allStringTypes = new SortedDictionary<string, StringType>();
        /// <summary>
        /// Typed on the CompuMethod base class. CreateCompuInternalToPhys stores its subtype here,
        /// and its duplicate check therefore covers any compu method already registered under the
        /// name, whatever its subtype.
        /// </summary>
        private readonly SortedDictionary<string, CompuMethod> allCompuMethods = new SortedDictionary<string, CompuMethod>();
        private readonly SortedDictionary<string, Unit> allUnits = new SortedDictionary<string, Unit>();
        private readonly SortedDictionary<string, PhysicalDimension> allPhysicalDimensions = new SortedDictionary<string, PhysicalDimension>();
        private readonly SortedDictionary<string, BooleanLiteral> allBooleanLiterals = new SortedDictionary<string, BooleanLiteral>();
        private readonly SortedDictionary<string, OpaqueLiteral> allOpaqueLiterals = new SortedDictionary<string, OpaqueLiteral>();
        private readonly SortedDictionary<string, IntegerLiteral> allIntegerLiterals = new SortedDictionary<string, IntegerLiteral>();
        private readonly SortedDictionary<string, RealLiteral> allRealLiterals = new SortedDictionary<string, RealLiteral>();
        private readonly SortedDictionary<string, CharLiteral> allCharLiterals = new SortedDictionary<string, CharLiteral>();
        private readonly SortedDictionary<string, StringLiteral> allStringLiterals = new SortedDictionary<string, StringLiteral>();
        private readonly SortedDictionary<string, SystemSignal> allSystemSignals = new SortedDictionary<string, SystemSignal>();
        private readonly SortedDictionary<string, SystemSignalGroup> allSystemSignalGroups = new SortedDictionary<string, SystemSignalGroup>();

        /// <summary>
        /// Private, so an instance can only be obtained through CreateInstance31 or
        /// CreateInstance32, and each of those fixes the Release value handed on to the wrapped
        /// System.
        /// </summary>
        private SystemManager(string package, string shortName, string desc, Release release, long? msrVersion, string toolName, string toolVersion)
        {
            // All arguments, including the release chosen by the calling factory, go to the System
            // constructor; the registries are already empty dictionaries from their field
            // initialisers.
            system = new System(
              package,
              shortName,
              desc,
              release,
              msrVersion,
              toolName,
              toolVersion);
        }

        /// <summary>
        /// Package through ToolVersion are read-only views of the wrapped System with no setters
        /// here, so these values are fixed once the singleton has been created.
        /// </summary>
        public string Package
        {
            get { return system.Package; }
        }

        public string ShortName
        {
            get { return system.ShortName; }
        }

        public bool HasLongName
        {
            get { return system.HasLongName; }
        }

        public SortedDictionary<string, string> LongName
        {
            get { return system.LongName; }
        }

        public bool HasDesc
        {
            get { return system.HasDesc; }
        }

        public SortedDictionary<string, string> Desc
        {
            get { return system.Desc; }
        }

        /// <summary>
        /// AR31 and AR32 are read from the wrapped System and follow the Release picked by
        /// whichever factory created the instance; CreateFlexRayCluster reads AR31 to choose
        /// between its two constructor calls.
        /// </summary>
        public bool AR31
        {
            get { return system.AR31; }
        }

        public bool AR32
        {
            get { return system.AR32; }
        }

        public long? MsrVersion
        {
            get { return system.MsrVersion; }
        }

        public string ToolName
        {
            get { return system.ToolName; }
        }

        public string ToolVersion
        {
            get { return system.ToolVersion; }
        }

        /// <summary>
        /// PncVectorLength and PncVectorOffset are the only settings writable through this class.
        /// Both are nullable, and each get and set goes directly to the wrapped System.
        /// </summary>
        public long? PncVectorLength
        {
            get { return system.PncVectorLength; }
            set { system.PncVectorLength = value; }
        }

        public long? PncVectorOffset
        {
            get { return system.PncVectorOffset; }
            set { system.PncVectorOffset = value; }
        }

        /// <summary>
        /// AddLongName, SetLongName, AddDesc and SetDesc only forward their calls to the wrapped
        /// System, so any change to how names and descriptions are collected belongs there.
        /// </summary>
        public void AddLongName(String lang, String value)
        {
            system.AddLongName(lang, value);
        }

        public void SetLongName()
        {
            system.SetLongName();
        }

        public void AddDesc(String lang, String value)
        {
            system.AddDesc(lang, value);
        }

        public void SetDesc()
        {
            system.SetDesc();
        }

        /// <summary>
        /// Returns null instead of throwing when a PNC mapping with this shortName already exists,
        /// and the existing mapping stays registered unchanged, so callers must test the result for
        /// null. A null shortName makes TryGetValue throw ArgumentNullException before anything is
        /// created.
        /// </summary>
        public IPncMapping CreatePncMapping(string package, string shortName, string desc, long pncIdentifier)
        {
            PncMapping pncMapping;
            if (allPncMappings.TryGetValue(shortName, out pncMapping)) return null;
            pncMapping = new PncMapping(
              package,
              shortName,
              desc,
              pncIdentifier);
            allPncMappings.Add(shortName, pncMapping);
            return pncMapping;
        }

        /// <summary>
        /// Exact shortName lookup. On a miss TryGetValue sets the out variable to null, and that
        /// null is returned, so unknown names raise no exception.
        /// </summary>
        public IPncMapping GetPncMapping(string shortName)
        {
            PncMapping pncMapping;
            allPncMappings.TryGetValue(shortName, out pncMapping);
            return pncMapping;
        }

        /// <summary>
        /// Builds a new list on every read from the dictionary values in key order. Adding to or
        /// clearing the returned list leaves the registry untouched, but the elements in it are the
        /// registered objects themselves.
        /// </summary>
        public List<IPncMapping> PncMappings
        {
            get
            {
                List<IPncMapping> result = new List<IPncMapping>();
                foreach (KeyValuePair<string, PncMapping> kvp in allPncMappings)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Besides the caller's arguments, the CAN cluster receives this system's ToolName and
        /// ToolVersion, so the values fixed when the singleton was created reach every cluster it
        /// makes.
        /// </summary>
        public ICanCluster CreateCanCluster(
          string package,
          string shortName,
          string desc,
          long? maxFrameLength,
          string protocolName,
          string protocolVersion,
          long? speed)
        {
            CanCluster canCluster;
            // Only allCanClusters is checked, so a CAN cluster may share its shortName with a LIN
            // or FlexRay cluster held in the other registries.
            if (allCanClusters.TryGetValue(shortName, out canCluster)) return null;
            canCluster = new CanCluster(
              package,
              shortName,
              desc,
              maxFrameLength,
              protocolName,
              protocolVersion,
              ToolName,
              ToolVersion,
              speed);
            allCanClusters.Add(shortName, canCluster);
            return canCluster;
        }

        /// <summary>
        /// Exact shortName match within the CAN registry; a name registered only as a LIN or
        /// FlexRay cluster returns null here.
        /// </summary>
        public ICanCluster GetCanCluster(string shortName)
        {
            CanCluster canCluster;
            allCanClusters.TryGetValue(shortName, out canCluster);
            return canCluster;
        }

        /// <summary>
        /// Example: clusters created as "CanB" and then "CanA" are listed as CanA, CanB, because
        /// the list follows the dictionary's sorted keys.
        /// </summary>
        public List<ICanCluster> CanClusters
        {
            get
            {
                List<ICanCluster> result = new List<ICanCluster>();
                foreach (KeyValuePair<string, CanCluster> kvp in allCanClusters)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Follows the same duplicate and null rules as CreateCanCluster and also passes on
        /// ToolName and ToolVersion; only allLinClusters is searched for a clash.
        /// </summary>
        public ILinCluster CreateLinCluster(
          string package,
          string shortName,
          string desc,
          long? maxFrameLength,
          string protocolName,
          string protocolVersion,
          long? speed)
        {
            LinCluster linCluster;
            if (allLinClusters.TryGetValue(shortName, out linCluster)) return null;
            linCluster = new LinCluster(
              package,
              shortName,
              desc,
              maxFrameLength,
              protocolName,
              protocolVersion,
              ToolName,
              ToolVersion,
              speed);
            allLinClusters.Add(shortName, linCluster);
            return linCluster;
        }

        /// <summary>
        /// Returns null for any name not in the LIN registry, including names used by CAN or
        /// FlexRay clusters.
        /// </summary>
        public ILinCluster GetLinCluster(string shortName)
        {
            LinCluster linCluster;
            allLinClusters.TryGetValue(shortName, out linCluster);
            return linCluster;
        }

        /// <summary>
        /// Fresh list in key order on each read; changes to it are not written back.
        /// </summary>
        public List<ILinCluster> LinClusters
        {
            get
            {
                List<ILinCluster> result = new List<ILinCluster>();
                foreach (KeyValuePair<string, LinCluster> kvp in allLinClusters)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Most of the long parameter list is forwarded unchanged. The cluster also receives
        /// ToolName and ToolVersion, and the payloadLengthDynamic and five nm constructor arguments
        /// are always null here, as the inline notes mark.
        /// </summary>
        public IFlexRayCluster CreateFlexRayCluster(
          string package,
          string shortName,
          string desc,
          long? maxFrameLength,
          string protocolName,
          string protocolVersion,
          long? speed,
          long? actionPointOffset,
          double? bit,
          long? casRxLowMin,
          long? casRxLowMax,
          long? coldStartAttempts,
          double? cycle,
          long? dynamicSlotIdlePhase,
          long? listenNoise,
          long? macroPerCycle,
          double? macrotickDuration,
          double? maxInitialisationError,
          long? maxWithoutClockCorrectionFatal,
          long? maxWithoutClockCorrectionPassive,
          long? minislotActionPointOffset,
          long? minislotDuration,
          long? networkIdleTime,
          long? networkManagementVectorLength,
          long? numberOfCycles,
          long? numberOfMinislots,
          long? numberOfStaticSlots,
          double? offsetCorrectionMax,
          long? offsetCorrectionStart,
          long? payloadLengthStatic,
          double? sampleClockPeriod,
          long? staticSlotDuration,
          long? symbolWindow,
          long? syncNodeMax,
          long? transmissionStartSequenceDuration,
          long? wakeUpSymbolRxIdle,
          long? wakeUpSymbolRxLow,
          long? wakeUpSymbolRxWindow,
          long? wakeUpSymbolTxIdle,
          long? wakeUpSymbolTxLow)
        {
            FlexRayCluster flexRayCluster;
            // The duplicate check runs first, so a repeated shortName returns null without reading
            // AR31 or building either object.
            if (allFlexRayClusters.TryGetValue(shortName, out flexRayCluster)) return null;
            // The release chosen when the singleton was created picks between two constructor
            // calls. They pass the same values but at different positions, so a parameter added or
            // moved must be edited in each call on its own; copying one block over the other would
            // shift values into the wrong places.
            if (AR31)
            {
                // Order used for AR31: the payloadLengthDynamic null follows syncNodeMax, then
                // come transmissionStartSequenceDuration and the wake-up values, and the five nm
                // nulls close the list.
                flexRayCluster = new FlexRayCluster(
                  package,
                  shortName,
                  desc,
                  maxFrameLength,
                  protocolName,
                  protocolVersion,
                  ToolName,
                  ToolVersion,
                  speed,
                  actionPointOffset,
                  bit,
                  casRxLowMin,
                  casRxLowMax,
                  coldStartAttempts,
                  cycle,
                  dynamicSlotIdlePhase,
                  listenNoise,
                  macroPerCycle,
                  macrotickDuration,
                  maxInitialisationError,
                  maxWithoutClockCorrectionFatal,
                  maxWithoutClockCorrectionPassive,
                  minislotActionPointOffset,
                  minislotDuration,
                  networkIdleTime,
                  networkManagementVectorLength,
                  numberOfCycles,
                  numberOfMinislots,
                  numberOfStaticSlots,
                  offsetCorrectionMax,
                  offsetCorrectionStart,
                  payloadLengthStatic,
                  sampleClockPeriod,
                  staticSlotDuration,
                  symbolWindow,
                  syncNodeMax,
                  null,//payloadLengthDynamic
                  transmissionStartSequenceDuration,
                  wakeUpSymbolRxIdle,
                  wakeUpSymbolRxLow,
                  wakeUpSymbolRxWindow,
                  wakeUpSymbolTxIdle,
                  wakeUpSymbolTxLow,
                  null, //nmVariant
                  null, //nmBaseAddress
                  null, //nmCarBit
                  null, //nmCbvPosition
                  null //nmNodeDetection
                  );
            }
            else
            {
                // Order used otherwise: the payloadLengthDynamic null precedes syncNodeMax, the
                // five nm nulls follow transmissionStartSequenceDuration, and the wake-up values
                // close the list, with wakeUpSymbolTxLow placed ahead of wakeUpSymbolTxIdle.
                flexRayCluster = new FlexRayCluster(
                  package,
                  shortName,
                  desc,
                  maxFrameLength,
                  protocolName,
                  protocolVersion,
                  ToolName,
                  ToolVersion,
                  speed,
                  actionPointOffset,
                  bit,
                  casRxLowMin,
                  casRxLowMax,
                  coldStartAttempts,
                  cycle,
                  dynamicSlotIdlePhase,
                  listenNoise,
                  macroPerCycle,
                  macrotickDuration,
                  maxInitialisationError,
                  maxWithoutClockCorrectionFatal,
                  maxWithoutClockCorrectionPassive,
                  minislotActionPointOffset,
                  minislotDuration,
                  networkIdleTime,
                  networkManagementVectorLength,
                  numberOfCycles,
                  numberOfMinislots,
                  numberOfStaticSlots,
                  offsetCorrectionMax,
                  offsetCorrectionStart,
                  payloadLengthStatic,
                  sampleClockPeriod,
                  staticSlotDuration,
                  symbolWindow,
                  null, //payloadLengthDynamic
                  syncNodeMax,
                  transmissionStartSequenceDuration,
                  null, //nmVariant
                  null, //nmBaseAddress
                  null, //nmCarBit
                  null, //nmCbvPosition
                  null, //nmNodeDetection
                  wakeUpSymbolRxIdle,
                  wakeUpSymbolRxLow,
                  wakeUpSymbolRxWindow,
                  wakeUpSymbolTxLow,
                  wakeUpSymbolTxIdle
                  );
            }
            // Reached only after one of the branches has assigned flexRayCluster, so the value
            // stored is always a new cluster and never the null left by the failed TryGetValue.
            allFlexRayClusters.Add(shortName, flexRayCluster);
            return flexRayCluster;
        }

        /// <summary>
        /// Returns null for names missing from the FlexRay registry, even if a CAN or LIN cluster
        /// uses the same name.
        /// </summary>
        public IFlexRayCluster GetFlexRayCluster(string shortName)
        {
            FlexRayCluster flexRayCluster;
            allFlexRayClusters.TryGetValue(shortName, out flexRayCluster);
            return flexRayCluster;
        }

        /// <summary>
        /// Copies the FlexRay clusters in key order into a new list on every read.
        /// </summary>
        public List<IFlexRayCluster> FlexRayClusters
        {
            get
            {
                List<IFlexRayCluster> result = new List<IFlexRayCluster>();
                foreach (KeyValuePair<string, FlexRayCluster> kvp in allFlexRayClusters)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Keys by shortName.ToUpper(), so "Ecu1" and "ECU1" both become the key "ECU1" and the
        /// second create returns null, while the stored instance keeps the spelling first given.
        /// ToUpper follows the current culture, and a null shortName throws NullReferenceException
        /// before any lookup.
        /// </summary>
        public IEcuInstance CreateEcuInstance(string package, string shortName, string desc)
        {
            // please note: the shortname comparison must be case insenstive
            string key = shortName.ToUpper();

            EcuInstance ecuInstance;
            if (allEcuInstances.TryGetValue(key, out ecuInstance)) return null;
            ecuInstance = new EcuInstance(package, shortName, desc);
            allEcuInstances.Add(key, ecuInstance);
            return ecuInstance;
        }

        /// <summary>
        /// The package argument takes no part in the lookup. Only the upper-cased shortName is
        /// used, so asking for "ecu1" finds an instance created as "Ecu1" in any package.
        /// </summary>
        public IEcuInstance GetEcuInstance(string package, string shortName)
        {
            // please note: the shortname comparison must be case insenstive
            string key = shortName.ToUpper();

            EcuInstance ecuInstance;
            allEcuInstances.TryGetValue(key, out ecuInstance);
            return ecuInstance;
        }

        /// <summary>
        /// Ordered by the upper-cased key, not by the stored spelling. Example: "abc" and "ABD" are
        /// keyed ABC and ABD and are listed in that order.
        /// </summary>
        public List<IEcuInstance> EcuInstances
        {
            get
            {
                List<IEcuInstance> result = new List<IEcuInstance>();
                foreach (KeyValuePair<string, EcuInstance> kvp in allEcuInstances)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Links the gateway to an ECU instance passed in by the caller. Nothing here checks that
        /// instance against allEcuInstances, so taking it from CreateEcuInstance or GetEcuInstance
        /// first keeps the link pointing at a registered ECU. Unlike ECU instances, gateways use
        /// the exact shortName as key.
        /// </summary>
        public IGateway CreateGateway(string package, string shortName, string desc, IEcuInstance ecuInstance)
        {
            Gateway gateway;
            if (allGateways.TryGetValue(shortName, out gateway)) return null;
            gateway = new Gateway(
              package,
              shortName,
              desc,
              ecuInstance);
            allGateways.Add(shortName, gateway);
            return gateway;
        }

        /// <summary>
        /// Case-sensitive exact lookup, unlike GetEcuInstance; returns null on a miss.
        /// </summary>
        public IGateway GetGateway(string shortName)
        {
            Gateway gateway;
            allGateways.TryGetValue(shortName, out gateway);
            return gateway;
        }

        /// <summary>
        /// New list of gateways in key order on each read.
        /// </summary>
        public List<IGateway> Gateways
        {
            get
            {
                List<IGateway> result = new List<IGateway>();
                foreach (KeyValuePair<string, Gateway> kvp in allGateways)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// direction is forwarded as given and plays no part in the key, so two groups that differ
        /// only in direction cannot share one shortName.
        /// </summary>
        public IIPduGroup CreateIPduGroup(string package, string shortName, string desc,
          CommunicationDirection direction)
        {
            IPduGroup iPduGroup;
            if (allIPduGroups.TryGetValue(shortName, out iPduGroup)) return null;
            iPduGroup = new IPduGroup(
              package,
              shortName,
              desc,
              direction);
            allIPduGroups.Add(shortName, iPduGroup);
            return iPduGroup;
        }

        /// <summary>
        /// Returns the registered group or null; the direction does not affect the lookup.
        /// </summary>
        public IIPduGroup GetIPduGroup(string shortName)
        {
            IPduGroup iPduGroup;
            allIPduGroups.TryGetValue(shortName, out iPduGroup);
            return iPduGroup;
        }

        public List<IIPduGroup> IPduGroups
        {
            get
            {
                List<IIPduGroup> result = new List<IIPduGroup>();
                foreach (KeyValuePair<string, IPduGroup> kvp in allIPduGroups)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// The registry key is shortName concatenated with suffix, while the Frame keeps both
        /// parts. Example: ("Frm", "_Tx") is keyed "Frm_Tx" and can coexist with ("Frm", "_Rx").
        /// The key has no separator, so ("AB", "C") and ("A", "BC") both give "ABC" and the second
        /// create returns null. A null part concatenates as an empty string, so it does not throw
        /// here.
        /// </summary>
        public IFrame CreateFrame(string package, string shortName, string suffix, string desc, long length)
        {
            Frame frame;
            if (allFrames.TryGetValue(shortName + suffix, out frame)) return null;
            frame = new Frame(
              package,
              shortName,
              suffix,
              desc,
              length);
            allFrames.Add(shortName + suffix, frame);
            return frame;
        }

        /// <summary>
        /// Both parts are needed to rebuild the key; GetFrame("Frm", null) finds a frame created
        /// with an empty suffix, since null and "" concatenate the same way.
        /// </summary>
        public IFrame GetFrame(string shortName, string suffix)
        {
            Frame frame;
            allFrames.TryGetValue(shortName + suffix, out frame);
            return frame;
        }

        /// <summary>
        /// Listed by combined key, so frames sharing a shortName come out sorted by suffix.
        /// </summary>
        public List<IFrame> Frames
        {
            get
            {
                List<IFrame> result = new List<IFrame>();
                foreach (KeyValuePair<string, Frame> kvp in allFrames)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Substitution frames have their own registry with the same shortName+suffix key, so one
        /// may share its key with an ordinary frame held in allFrames.
        /// </summary>
        public ISubstitutionFrame CreateSubstitutionFrame(
          string package,
          string shortName,
          string suffix,
          string desc,
          long length,
          SubstitutionType substitutionType)
        {
            SubstitutionFrame substitutionFrame;
            if (allSubstitutionFrames.TryGetValue(shortName + suffix, out substitutionFrame)) return null;
            substitutionFrame = new SubstitutionFrame(
              package,
              shortName,
              suffix,
              desc,
              length,
              substitutionType);
            allSubstitutionFrames.Add(shortName + suffix, substitutionFrame);
            return substitutionFrame;
        }

        /// <summary>
        /// Same concatenated key as CreateSubstitutionFrame; returns null when no substitution
        /// frame has it.
        /// </summary>
        public ISubstitutionFrame GetSubstitutionFrame(string shortName, string suffix)
        {
            SubstitutionFrame substitutionFrame;
            allSubstitutionFrames.TryGetValue(shortName + suffix, out substitutionFrame);
            return substitutionFrame;
        }

        /// <summary>
        /// New list of substitution frames in combined-key order.
        /// </summary>
        public List<ISubstitutionFrame> SubstitutionFrames
        {
            get
            {
                List<ISubstitutionFrame> result = new List<ISubstitutionFrame>();
                foreach (KeyValuePair<string, SubstitutionFrame> kvp in allSubstitutionFrames)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// The multiplexed flag is only forwarded to the SignalIPdu; allMultiplexedIPdus is not
        /// consulted, so a signal PDU and a multiplexed PDU may carry the same name and suffix.
        /// </summary>
        public ISignalIPdu CreateSignalIPdu(
          string package,
          string shortName,
          string suffix,
          string desc,
          long length,
          bool multiplexed)
        {
            SignalIPdu signalIPdu;
            if (allSignalIPdus.TryGetValue(shortName + suffix, out signalIPdu)) return null;
            signalIPdu = new SignalIPdu(
              package,
              shortName,
              suffix,
              desc,
              length,
              multiplexed);
            allSignalIPdus.Add(shortName + suffix, signalIPdu);
            return signalIPdu;
        }

        /// <summary>
        /// Looks up shortName+suffix in the signal PDU registry and returns null when absent.
        /// </summary>
        public ISignalIPdu GetSignalIPdu(string shortName, string suffix)
        {
            SignalIPdu signalIPdu;
            allSignalIPdus.TryGetValue(shortName + suffix, out signalIPdu);
            return signalIPdu;
        }

        public List<ISignalIPdu> SignalIPdus
        {
            get
            {
                List<ISignalIPdu> result = new List<ISignalIPdu>();
                foreach (KeyValuePair<string, SignalIPdu> kvp in allSignalIPdus)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// The selector field byte order, length and start position are forwarded unchanged; no
        /// relation to the PDU length is checked here.
        /// </summary>
        public IMultiplexedIPdu CreateMultiplexedIPdu(
          string package,
          string shortName,
          string suffix,
          string desc,
          long length,
          ByteOrder selectorFieldByteOrder,
          long selectorFieldLength,
          long selectorFieldStartPosition)
        {
            MultiplexedIPdu multiplexedIPdu;
            if (allMultiplexedIPdus.TryGetValue(shortName + suffix, out multiplexedIPdu)) return null;
            multiplexedIPdu = new MultiplexedIPdu(
              package,
              shortName,
              suffix,
              desc,
              length,
              selectorFieldByteOrder,
              selectorFieldLength,
              selectorFieldStartPosition);
            allMultiplexedIPdus.Add(shortName + suffix, multiplexedIPdu);
            return multiplexedIPdu;
        }

        /// <summary>
        /// Returns the multiplexed PDU for the combined key, or null.
        /// </summary>
        public IMultiplexedIPdu GetMultiplexedIPdu(string shortName, string suffix)
        {
            MultiplexedIPdu multiplexedIPdu;
            allMultiplexedIPdus.TryGetValue(shortName + suffix, out multiplexedIPdu);
            return multiplexedIPdu;
        }

        public List<IMultiplexedIPdu> MultiplexedIPdus
        {
            get
            {
                List<IMultiplexedIPdu> result = new List<IMultiplexedIPdu>();
                foreach (KeyValuePair<string, MultiplexedIPdu> kvp in allMultiplexedIPdus)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// direction and communication are forwarded to the DcmIPdu; as with the other PDUs the key
        /// is shortName+suffix and only allDcmIPdus is searched for duplicates.
        /// </summary>
        public IDcmIPdu CreateDcmIPdu(
          string package,
          string shortName,
          string suffix,
          string desc,
          long length,
          DiagnosticDirection direction,
          TpCommunicationType communication)
        {
            DcmIPdu dcmIPdu;
            if (allDcmIPdus.TryGetValue(shortName + suffix, out dcmIPdu)) return null;
            dcmIPdu = new DcmIPdu(
              package,
              shortName,
              suffix,
              desc,
              length,
              direction,
              communication);
            allDcmIPdus.Add(shortName + suffix, dcmIPdu);
            return dcmIPdu;
        }

        /// <summary>
        /// Combined-key lookup in the DCM registry; a miss gives null.
        /// </summary>
        public IDcmIPdu GetDcmIPdu(string shortName, string suffix)
        {
            DcmIPdu dcmIPdu;
            allDcmIPdus.TryGetValue(shortName + suffix, out dcmIPdu);
            return dcmIPdu;
        }

        public List<IDcmIPdu> DcmIPdus
        {
            get
            {
                List<IDcmIPdu> result = new List<IDcmIPdu>();
                foreach (KeyValuePair<string, DcmIPdu> kvp in allDcmIPdus)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Same five-argument shape as CreateFrame. The NM PDU registry is separate, so an NM PDU
        /// and an N-PDU with equal shortName and suffix are both accepted.
        /// </summary>
        public INmPdu CreateNmPdu(string package, string shortName, string suffix, string desc, long length)
        {
            NmPdu nmPdu;
            if (allNmPdus.TryGetValue(shortName + suffix, out nmPdu)) return null;
            nmPdu = new NmPdu(
              package,
              shortName,
              suffix,
              desc,
              length);
            allNmPdus.Add(shortName + suffix, nmPdu);
            return nmPdu;
        }

        /// <summary>
        /// Returns the NM PDU for the combined key, or null.
        /// </summary>
        public INmPdu GetNmPdu(string shortName, string suffix)
        {
            NmPdu nmPdu;
            allNmPdus.TryGetValue(shortName + suffix, out nmPdu);
            return nmPdu;
        }

        public List<INmPdu> NmPdus
        {
            get
            {
                List<INmPdu> result = new List<INmPdu>();
                foreach (KeyValuePair<string, NmPdu> kvp in allNmPdus)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the new N-PDU, or null if the combined key is already taken; length reaches the
        /// NPdu constructor exactly as passed.
        /// </summary>
        public INPdu CreateNPdu(string package, string shortName, string suffix, string desc, long length)
        {
            NPdu nPdu;
            if (allNPdus.TryGetValue(shortName + suffix, out nPdu)) return null;
            nPdu = new NPdu(
              package,
              shortName,
              suffix,
              desc,
              length);
            allNPdus.Add(shortName + suffix, nPdu);
            return nPdu;
        }

        /// <summary>
        /// Combined-key lookup in the N-PDU registry.
        /// </summary>
        public INPdu GetNPdu(string shortName, string suffix)
        {
            NPdu nPdu;
            allNPdus.TryGetValue(shortName + suffix, out nPdu);
            return nPdu;
        }

        public List<INPdu> NPdus
        {
            get
            {
                List<INPdu> result = new List<INPdu>();
                foreach (KeyValuePair<string, NPdu> kvp in allNPdus)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// The signal argument is stored as given, typed only by the IAbstractSignal interface;
        /// nothing here looks it up in allSystemSignals or allSystemSignalGroups, so the caller
        /// must supply an already built signal or group for the link to be meaningful.
        /// </summary>
        public IISignal CreateISignal(string package, string shortName, string suffix, string desc, IAbstractSignal systemSignal)
        {
            ISignal iSignal;
            if (allISignals.TryGetValue(shortName + suffix, out iSignal) == true) return null;
            iSignal = new ISignal(
              package,
              shortName,
              suffix,
              desc,
              systemSignal);
            allISignals.Add(shortName + suffix, iSignal);
            return iSignal;
        }

        /// <summary>
        /// Combined-key lookup; the attached system signal plays no part in finding the ISignal.
        /// </summary>
        public IISignal GetISignal(string shortName, string suffix)
        {
            ISignal iSignal;
            allISignals.TryGetValue(shortName + suffix, out iSignal);
            return iSignal;
        }

        /// <summary>
        /// New list of ISignals in combined-key order on each read.
        /// </summary>
        public List<IISignal> ISignals
        {
            get
            {
                List<IISignal> result = new List<IISignal>();
                foreach (KeyValuePair<string, ISignal> kvp in allISignals)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Takes a compu method built earlier, for instance through CreateCompuInternalToPhys, and
        /// a nullable invalid value that is forwarded as is. Each data-type kind has its own
        /// registry, so a boolean type and an integer type may share a shortName.
        /// </summary>
        public IBooleanType CreateBooleanType(string package, string shortName, string desc,
          ICompuMethod compuMethod, bool? invalidValue)
        {
            BooleanType booleanType;
            if (allBooleanTypes.TryGetValue(shortName, out booleanType)) return null;
            booleanType = new BooleanType(
              package,
              shortName,
              desc,
              compuMethod,
              invalidValue);
            allBooleanTypes.Add(shortName, booleanType);
            return booleanType;
        }

        /// <summary>
        /// Exact lookup in the boolean type registry only; a name held by another type kind gives
        /// null.
        /// </summary>
        public IBooleanType GetBooleanType(string shortName)
        {
            BooleanType booleanType;
            allBooleanTypes.TryGetValue(shortName, out booleanType);
            return booleanType;
        }

        public List<IBooleanType> BooleanTypes
        {
            get
            {
                List<IBooleanType> result = new List<IBooleanType>();
                foreach (KeyValuePair<string, BooleanType> kvp in allBooleanTypes)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// invalidValue is a string here and numberOfBits a plain long; both reach the OpaqueType
        /// constructor without conversion.
        /// </summary>
        public IOpaqueType CreateOpaqueType(string package, string shortName, string desc,
          ICompuMethod compuMethod, string invalidValue, long numberOfBits)
        {
            OpaqueType opaqueType;
            if (allOpaqueTypes.TryGetValue(shortName, out opaqueType)) return null;
            opaqueType = new OpaqueType(
              package,
              shortName,
              desc,
              compuMethod,
              invalidValue,
              numberOfBits);
            allOpaqueTypes.Add(shortName, opaqueType);
            return opaqueType;
        }

        public IOpaqueType GetOpaqueType(string shortName)
        {
            OpaqueType opaqueType;
            allOpaqueTypes.TryGetValue(shortName, out opaqueType);
            return opaqueType;
        }

        public List<IOpaqueType> OpaqueTypes
        {
            get
            {
                List<IOpaqueType> result = new List<IOpaqueType>();
                foreach (KeyValuePair<string, OpaqueType> kvp in allOpaqueTypes)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// lowerLimit and upperLimit are forwarded without being compared with each other or with
        /// invalidValue, so whatever range is passed is stored as given.
        /// </summary>
        public IIntegerType CreateIntegerType(
          string package,
          string shortName,
          string desc,
          ICompuMethod compuMethod,
          long? invalidValue,
          long lowerLimit,
          long upperLimit)
        {
            IntegerType integerType;
            if (allIntegerTypes.TryGetValue(shortName, out integerType)) return null;
            integerType = new IntegerType(
              package,
              shortName,
              desc,
              compuMethod,
              invalidValue,
              lowerLimit,
              upperLimit);
            allIntegerTypes.Add(shortName, integerType);
            return integerType;
        }

        /// <summary>
        /// Returns the integer type or null; used when a literal or signal needs a type created
        /// earlier.
        /// </summary>
        public IIntegerType GetIntegerType(string shortName)
        {
            IntegerType integerType;
            allIntegerTypes.TryGetValue(shortName, out integerType);
            return integerType;
        }

        public List<IIntegerType> IntegerTypes
        {
            get
            {
                List<IIntegerType> result = new List<IIntegerType>();
                foreach (KeyValuePair<string, IntegerType> kvp in allIntegerTypes)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Like CreateIntegerType with double limits plus an encoding; none of the values is
        /// checked here.
        /// </summary>
        public IRealType CreateRealType(
          string package,
          string shortName,
          string desc,
          ICompuMethod compuMethod,
          double? invalidValue,
          double lowerLimit,
          double upperLimit,
          RealTypeEncoding encoding)
        {
            RealType realType;
            if (allRealTypes.TryGetValue(shortName, out realType)) return null;
            realType = new RealType(
              package,
              shortName,
              desc,
              compuMethod,
              invalidValue,
              lowerLimit,
              upperLimit,
              encoding);
            allRealTypes.Add(shortName, realType);
            return realType;
        }

        /// <summary>
        /// Exact lookup in the real type registry.
        /// </summary>
        public IRealType GetRealType(string shortName)
        {
            RealType realType;
            allRealTypes.TryGetValue(shortName, out realType);
            return realType;
        }

        public List<IRealType> RealTypes
        {
            get
            {
                List<IRealType> result = new List<IRealType>();
                foreach (KeyValuePair<string, RealType> kvp in allRealTypes)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// invalidValue is a nullable char and encoding a CharacterEncoding, both forwarded
        /// unchanged.
        /// </summary>
        public ICharType CreateCharType(string package, string shortName, string desc,
          ICompuMethod compuMethod, char? invalidValue, CharacterEncoding encoding)
        {
            CharType charType;
            if (allCharTypes.TryGetValue(shortName, out charType)) return null;
            charType = new CharType(
              package,
              shortName,
              desc,
              compuMethod,
              invalidValue,
              encoding);
            allCharTypes.Add(shortName, charType);
            return charType;
        }

        public ICharType GetCharType(string shortName)
        {
            CharType charType;
            allCharTypes.TryGetValue(shortName, out charType);
            return charType;
        }

        public List<ICharType> CharTypes
        {
            get
            {
                List<ICharType> result = new List<ICharType>();
                foreach (KeyValuePair<string, CharType> kvp in allCharTypes)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// maxNumberOfChars and encoding are passed through; the string invalidValue is not
        /// measured against maxNumberOfChars here.
        /// </summary>
        public IStringType CreateStringType(
          string package,
          string shortName,
          string desc,
          ICompuMethod compuMethod,
          string invalidValue,
          CharacterEncoding encoding,
          long maxNumberOfChars)
        {
            StringType stringType;
            if (allStringTypes.TryGetValue(shortName, out stringType)) return null;
            stringType = new StringType(
              package,
              shortName,
              desc,
              compuMethod,
              invalidValue,
              encoding,
              maxNumberOfChars);
            allStringTypes.Add(shortName, stringType);
            return stringType;
        }

        /// <summary>
        /// Returns the string type for the shortName, or null.
        /// </summary>
        public IStringType GetStringType(string shortName)
        {
            StringType stringType;
            allStringTypes.TryGetValue(shortName, out stringType);
            return stringType;
        }

        public List<IStringType> StringTypes
        {
            get
            {
                List<IStringType> result = new List<IStringType>();
                foreach (KeyValuePair<string, StringType> kvp in allStringTypes)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Checks and stores in the shared compu method registry under the exact shortName. The
        /// unit argument is an IUnit, so a unit from CreateUnit is created before a compu method
        /// that should refer to it.
        /// </summary>
        public ICompuInternalToPhys CreateCompuInternalToPhys(string package, string shortName, string desc, IUnit unit)
        {
            CompuMethod compuMethod;
            if (allCompuMethods.TryGetValue(shortName, out compuMethod)) return null;
            CompuInternalToPhys compuInternalToPhys = new CompuInternalToPhys(
              package,
              shortName,
              desc,
              unit);
            allCompuMethods.Add(shortName, compuInternalToPhys);
            return compuInternalToPhys;
        }

        /// <summary>
        /// Returns null both when the name is unknown and when the stored compu method is another
        /// subtype. The is test is false for the null left by a miss, so no separate null check is
        /// needed before the cast.
        /// </summary>
        public ICompuInternalToPhys GetCompuInternalToPhys(string shortName)
        {
            CompuMethod compuMethod;
            allCompuMethods.TryGetValue(shortName, out compuMethod);
            if (compuMethod is CompuInternalToPhys) return (CompuInternalToPhys)compuMethod;
            else return null;
        }

        /// <summary>
        /// Lists every registered compu method whatever its subtype, in key order.
        /// </summary>
        public List<ICompuMethod> CompuMethods
        {
            get
            {
                List<ICompuMethod> result = new List<ICompuMethod>();
                foreach (KeyValuePair<string, CompuMethod> kvp in allCompuMethods)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// physicalDimension is an IPhysicalDimension, so dimensions from CreatePhysicalDimension
        /// are created before units that refer to them; factorSiToUnit and offsetSiToUnit are
        /// nullable and forwarded unchanged.
        /// </summary>
        public IUnit CreateUnit(
          string package,
          string shortName,
          string desc,
          string displayName,
          double? factorSiToUnit,
          double? offsetSiToUnit,
          IPhysicalDimension physicalDimension)
        {
            Unit unit;
            if (allUnits.TryGetValue(shortName, out unit)) return null;
            unit = new Unit(
              package,
              shortName,
              desc,
              displayName,
              factorSiToUnit,
              offsetSiToUnit,
              physicalDimension);
            allUnits.Add(shortName, unit);
            return unit;
        }

        /// <summary>
        /// Exact lookup in the unit registry; returns null for unknown names.
        /// </summary>
        public IUnit GetUnit(string shortName)
        {
            Unit unit;
            allUnits.TryGetValue(shortName, out unit);
            return unit;
        }

        public List<IUnit> Units
        {
            get
            {
                List<IUnit> result = new List<IUnit>();
                foreach (KeyValuePair<string, Unit> kvp in allUnits)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// The seven nullable exponents are forwarded as given. Only shortName is checked, so two
        /// dimensions with identical exponents but different names are both kept.
        /// </summary>
        public IPhysicalDimension CreatePhysicalDimension(
          string package,
          string shortName,
          string desc,
          long? lengthExp,
          long? massExp,
          long? timeExp,
          long? currentExp,
          long? temperatureExp,
          long? molarAmountExp,
          long? luminousIntensityExp)
        {
            PhysicalDimension physicalDimension;
            if (allPhysicalDimensions.TryGetValue(shortName, out physicalDimension)) return null;
            physicalDimension = new PhysicalDimension(
              package,
              shortName,
              desc,
              lengthExp,
              massExp,
              timeExp,
              currentExp,
              temperatureExp,
              molarAmountExp,
              luminousIntensityExp);
            allPhysicalDimensions.Add(shortName, physicalDimension);
            return physicalDimension;
        }

        /// <summary>
        /// Returns the physical dimension or null; callers use it to obtain the argument for
        /// CreateUnit.
        /// </summary>
        public IPhysicalDimension GetPhysicalDimension(string shortName)
        {
            PhysicalDimension physicalDimension;
            allPhysicalDimensions.TryGetValue(shortName, out physicalDimension);
            return physicalDimension;
        }

        public List<IPhysicalDimension> PhysicalDimensions
        {
            get
            {
                List<IPhysicalDimension> result = new List<IPhysicalDimension>();
                foreach (KeyValuePair<string, PhysicalDimension> kvp in allPhysicalDimensions)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Each literal references a type object passed in. Literal registries are separate per
        /// kind, so a boolean and an integer literal may share a shortName, and booleanType is not
        /// checked against allBooleanTypes.
        /// </summary>
        public IBooleanLiteral CreateBooleanLiteral(string package, string shortName, string desc,
          IBooleanType booleanType, bool value)
        {
            BooleanLiteral booleanLiteral;
            if (allBooleanLiterals.TryGetValue(shortName, out booleanLiteral)) return null;
            booleanLiteral = new BooleanLiteral(
              package,
              shortName,
              desc,
              booleanType,
              value);
            allBooleanLiterals.Add(shortName, booleanLiteral);
            return booleanLiteral;
        }

        /// <summary>
        /// Exact lookup among boolean literals only.
        /// </summary>
        public IBooleanLiteral GetBooleanLiteral(string shortName)
        {
            BooleanLiteral booleanLiteral;
            allBooleanLiterals.TryGetValue(shortName, out booleanLiteral);
            return booleanLiteral;
        }

        public List<IBooleanLiteral> BooleanLiterals
        {
            get
            {
                List<IBooleanLiteral> result = new List<IBooleanLiteral>();
                foreach (KeyValuePair<string, BooleanLiteral> kvp in allBooleanLiterals)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// value is the opaque literal's string form, forwarded unchanged; no check against the
        /// type's numberOfBits happens here.
        /// </summary>
        public IOpaqueLiteral CreateOpaqueLiteral(string package, string shortName, string desc,
          IOpaqueType opaqueType, string value)
        {
            OpaqueLiteral opaqueLiteral;
            if (allOpaqueLiterals.TryGetValue(shortName, out opaqueLiteral)) return null;
            opaqueLiteral = new OpaqueLiteral(
              package,
              shortName,
              desc,
              opaqueType,
              value);
            allOpaqueLiterals.Add(shortName, opaqueLiteral);
            return opaqueLiteral;
        }

        public IOpaqueLiteral GetOpaqueLiteral(string shortName)
        {
            OpaqueLiteral opaqueLiteral;
            allOpaqueLiterals.TryGetValue(shortName, out opaqueLiteral);
            return opaqueLiteral;
        }

        public List<IOpaqueLiteral> OpaqueLiterals
        {
            get
            {
                List<IOpaqueLiteral> result = new List<IOpaqueLiteral>();
                foreach (KeyValuePair<string, OpaqueLiteral> kvp in allOpaqueLiterals)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// value is not checked against the integer type's limits here; it is forwarded with the
        /// type reference.
        /// </summary>
        public IIntegerLiteral CreateIntegerLiteral(string package, string shortName, string desc,
          IIntegerType integerType, long value)
        {
            IntegerLiteral integerLiteral;
            if (allIntegerLiterals.TryGetValue(shortName, out integerLiteral)) return null;
            integerLiteral = new IntegerLiteral(
              package,
              shortName,
              desc,
              integerType,
              value);
            allIntegerLiterals.Add(shortName, integerLiteral);
            return integerLiteral;
        }

        public IIntegerLiteral GetIntegerLiteral(string shortName)
        {
            IntegerLiteral integerLiteral;
            allIntegerLiterals.TryGetValue(shortName, out integerLiteral);
            return integerLiteral;
        }

        public List<IIntegerLiteral> IntegerLiterals
        {
            get
            {
                List<IIntegerLiteral> result = new List<IIntegerLiteral>();
                foreach (KeyValuePair<string, IntegerLiteral> kvp in allIntegerLiterals)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Forwards a double value and its real type; duplicates by shortName return null as
        /// elsewhere.
        /// </summary>
        public IRealLiteral CreateRealLiteral(string package, string shortName, string desc,
          IRealType realType, double value)
        {
            RealLiteral realLiteral;
            if (allRealLiterals.TryGetValue(shortName, out realLiteral)) return null;
            realLiteral = new RealLiteral(
              package,
              shortName,
              desc,
              realType,
              value);
            allRealLiterals.Add(shortName, realLiteral);
            return realLiteral;
        }

        public IRealLiteral GetRealLiteral(string shortName)
        {
            RealLiteral realLiteral;
            allRealLiterals.TryGetValue(shortName, out realLiteral);
            return realLiteral;
        }

        public List<IRealLiteral> RealLiterals
        {
            get
            {
                List<IRealLiteral> result = new List<IRealLiteral>();
                foreach (KeyValuePair<string, RealLiteral> kvp in allRealLiterals)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Stores the char value with its char type; the encoding on that type is not applied here.
        /// </summary>
        public ICharLiteral CreateCharLiteral(string package, string shortName, string desc,
          ICharType charType, char value)
        {
            CharLiteral charLiteral;
            if (allCharLiterals.TryGetValue(shortName, out charLiteral)) return null;
            charLiteral = new CharLiteral(
              package,
              shortName,
              desc,
              charType,
              value);
            allCharLiterals.Add(shortName, charLiteral);
            return charLiteral;
        }

        public ICharLiteral GetCharLiteral(string shortName)
        {
            CharLiteral charLiteral;
            allCharLiterals.TryGetValue(shortName, out charLiteral);
            return charLiteral;
        }

        public List<ICharLiteral> CharLiterals
        {
            get
            {
                List<ICharLiteral> result = new List<ICharLiteral>();
                foreach (KeyValuePair<string, CharLiteral> kvp in allCharLiterals)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// value is not measured against the string type's maxNumberOfChars here; both are
        /// forwarded as given.
        /// </summary>
        public IStringLiteral CreateStringLiteral(string package, string shortName, string desc,
          IStringType stringType, string value)
        {
            StringLiteral stringLiteral;
            if (allStringLiterals.TryGetValue(shortName, out stringLiteral)) return null;
            stringLiteral = new StringLiteral(
              package,
              shortName,
              desc,
              stringType,
              value);
            allStringLiterals.Add(shortName, stringLiteral);
            return stringLiteral;
        }

        /// <summary>
        /// Exact lookup among string literals; a miss returns null.
        /// </summary>
        public IStringLiteral GetStringLiteral(string shortName)
        {
            StringLiteral stringLiteral;
            allStringLiterals.TryGetValue(shortName, out stringLiteral);
            return stringLiteral;
        }

        public List<IStringLiteral> StringLiterals
        {
            get
            {
                List<IStringLiteral> result = new List<IStringLiteral>();
                foreach (KeyValuePair<string, StringLiteral> kvp in allStringLiterals)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// dataType and initValue are interface references stored as given, so the types and
        /// literals they point to are created first when the signal must refer to registered ones;
        /// length is forwarded unchanged.
        /// </summary>
        public ISystemSignal CreateSystemSignal(string package, string shortName, string desc,
          IPrimitiveType dataType, IValueSpecification initValue, long length)
        {
            SystemSignal systemSignal;
            if (allSystemSignals.TryGetValue(shortName, out systemSignal)) return null;
            systemSignal = new SystemSignal(
              package,
              shortName,
              desc,
              dataType,
              initValue,
              length);
            allSystemSignals.Add(shortName, systemSignal);
            return systemSignal;
        }

        /// <summary>
        /// Returns the registered system signal or null; its result is a typical argument for
        /// CreateISignal.
        /// </summary>
        public ISystemSignal GetSystemSignal(string shortName)
        {
            SystemSignal systemSignal;
            allSystemSignals.TryGetValue(shortName, out systemSignal);
            return systemSignal;
        }

        public List<ISystemSignal> SystemSignals
        {
            get
            {
                List<ISystemSignal> result = new List<ISystemSignal>();
                foreach (KeyValuePair<string, SystemSignal> kvp in allSystemSignals)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Built from package, shortName and desc only; no member signals are passed in here.
        /// </summary>
        public ISystemSignalGroup CreateSystemSignalGroup(string package, string shortName, string desc)
        {
            SystemSignalGroup systemSignalGroup;
            if (allSystemSignalGroups.TryGetValue(shortName, out systemSignalGroup)) return null;
            systemSignalGroup = new SystemSignalGroup(
              package,
              shortName,
              desc);
            allSystemSignalGroups.Add(shortName, systemSignalGroup);
            return systemSignalGroup;
        }

        /// <summary>
        /// Exact lookup among system signal groups.
        /// </summary>
        public ISystemSignalGroup GetSystemSignalGroup(string shortName)
        {
            SystemSignalGroup systemSignalGroup;
            allSystemSignalGroups.TryGetValue(shortName, out systemSignalGroup);
            return systemSignalGroup;
        }

        /// <summary>
        /// New list of signal groups in key order on each read.
        /// </summary>
        public List<ISystemSignalGroup> SystemSignalGroups
        {
            get
            {
                List<ISystemSignalGroup> result = new List<ISystemSignalGroup>();
                foreach (KeyValuePair<string, SystemSignalGroup> kvp in allSystemSignalGroups)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the existing singleton whenever one exists, ignoring every argument, the release
        /// included. Example: calling CreateInstance31 and then CreateInstance32 gives the same
        /// AR31-based instance both times. Only when no instance exists yet is one built with
        /// Release.AR31.
        /// </summary>
        public static SystemManager CreateInstance31(string package, string shortName, string desc, long? msrVersion,
          string toolName, string toolVersion)
        {
            if (instance != null) return instance;
            instance = new SystemManager(
              package,
              shortName,
              desc,
              Release.AR31,
              msrVersion,
              toolName,
              toolVersion);
            return instance;
        }

        /// <summary>
        /// Counterpart that builds with Release.AR32, with the same early return; if
        /// CreateInstance31 ran first, that instance comes back and the description, msrVersion and
        /// tool arguments passed here are discarded.
        /// </summary>
        public static SystemManager CreateInstance32(string package, string shortName, string desc, long? msrVersion,
          string toolName, string toolVersion)
        {
            if (instance != null) return instance;
            instance = new SystemManager(
              package,
              shortName,
              desc,
              Release.AR32,
              msrVersion,
              toolName,
              toolVersion);
            return instance;
        }
    }
}
