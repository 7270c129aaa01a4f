/*
 * Models one ECU of the system description. It owns, under name-keyed maps, the CAN and FlexRay
 * controllers, LIN masters and slaves, and three independent families of communication connectors,
 * each created once per short name through a Create method and looked up through a Get method.
 * Triggerings are indexed by routing signature as they are reported, for received and sent PDUs
 * and signals separately. Once every triggering is in, DeriveGateway pairs each received item with
 * sent items of the same signature and asks the given gateway for PDU mappings first and signal
 * mappings second. Extract decides from the controller counts and the short name whether the ECU
 * is taken into the output.
 */
using System;

using System.Collections.Generic;


using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.Model {
  
  
  
  
    internal class EcuInstance : Identifiable, IEcuInstance {
        
        
        
        
        /// <summary>
        /// Built in the constructor with no child elements, so ECU registrations here concern only
        /// this instance.
        /// </summary>
        private readonly Extractable extractable;
        
        
        private bool isOBDrelevant;
        
        
        private double comProcessingPeriod;
        
        
        private double? nmMsgCycleOffset = null;
        
        
        private double? nmMsgReducedTime = null;
        
        
        private long? diagnosticAddress = null;
        
        
        /// <summary>
        /// Starts at -1 until Index is assigned.
        /// </summary>
        private int index = -1;

        
        
        

        /// <summary>
        /// Keyed by makeKey of the group's short name.
        /// </summary>
        private readonly SortedDictionary<String, IIPduGroup> allAssociatedIPduGroups = new SortedDictionary<String, IIPduGroup>();
        /// <summary>
        /// These controller and connector maps are keyed by the raw shortName given to the Create
        /// methods. Each map is separate, so one name may appear in, say, both the CAN and the
        /// FlexRay controller maps.
        /// </summary>
        private readonly SortedDictionary<String, CanCommunicationController> allCanCommunicationControllers = new SortedDictionary<String, CanCommunicationController>();
        private readonly SortedDictionary<String, FlexRayCommunicationController> allFlexRayCommunicationControllers = new SortedDictionary<String, FlexRayCommunicationController>();
        private readonly SortedDictionary<String, LinMaster> allLinMasters = new SortedDictionary<String, LinMaster>();
        private readonly SortedDictionary<String, LinSlave> allLinSlaves = new SortedDictionary<String, LinSlave>();
        private readonly SortedDictionary<String, CommunicationConnector> allCommunicationConnectors = new SortedDictionary<String, CommunicationConnector>();
        private readonly SortedDictionary<String, CanCommunicationConnector> allCanCommunicationConnectors = new SortedDictionary<String, CanCommunicationConnector>();
        private readonly SortedDictionary<String, FlexRayCommunicationConnector> allFlexRayCommunicationConnectors = new SortedDictionary<String, FlexRayCommunicationConnector>();
        /// <summary>
        /// Routing-signature indexes filled by the Add…Triggering methods and read by
        /// DeriveGateway. Each key is a routing signature, and its list holds every triggering
        /// received (Rx) or sent (Tx) with that signature, duplicates included.
        /// </summary>
        private readonly SortedDictionary<String, List<IIPduTriggering>> allRxIPduTriggerings = new SortedDictionary<String, List<IIPduTriggering>>();
        private readonly SortedDictionary<String, List<IIPduTriggering>> allTxIPduTriggerings = new SortedDictionary<String, List<IIPduTriggering>>();
        private readonly SortedDictionary<String, List<IISignalTriggering>> allRxISignalTriggerings = new SortedDictionary<String, List<IISignalTriggering>>();
        private readonly SortedDictionary<String, List<IISignalTriggering>> allTxISignalTriggerings = new SortedDictionary<String, List<IISignalTriggering>>();

        
        public EcuInstance(string package, string shortName, string desc) : 
                base(package, shortName, desc) {
            // Passes no children to the Extractable helper, so registering this ECU does not reach
            // its controllers or connectors through the helper.
            this.extractable = new Extractable(new IExtractable[0]);
        }
        
        public void RegisterEcu(IEcuInstance ecuInstance) {
            this.extractable.RegisterEcu(ecuInstance);
        }
        
        public List<IEcuInstance> RegisteredEcus {
            get {
                return this.extractable.RegisteredEcus;
            }
        }
        
        public double? NmMsgCycleOffset {
            get {
                return this.nmMsgCycleOffset;
            }
            set {
                this.nmMsgCycleOffset = value;
            }
        }
        
        public double? NmMsgReducedTime {
            get {
                return this.nmMsgReducedTime;
            }
            set {
                this.nmMsgReducedTime = value;
            }
        }
        
        public bool IsOBDrelevant {
            get {
                return this.isOBDrelevant;
            }
            set {
                this.isOBDrelevant = value;
            }
        }
        
        public double ComProcessingPeriod {
            get {
                return this.comProcessingPeriod;
            }
            set {
                this.comProcessingPeriod = value;
            }
        }
        
        public long? DiagnosticAddress {
            get {
                return this.diagnosticAddress;
            }
            set {
                this.diagnosticAddress = value;
            }
        }
        
        public int Index {
            get {
                return this.index;
            }
            set {
                this.index = value;
            }
        }
        /// <summary>
        /// Returns false for an ECU that is only a LIN slave, meaning it has at least one LIN slave
        /// and no LIN master, CAN controller or FlexRay controller. It also returns false for any
        /// ECU whose ShortName starts with "DiagTester_". Every other ECU returns true, including
        /// one with no controllers at all. Example: one LIN slave plus one CAN controller gives
        /// true, while one LIN slave alone gives false.
        /// </summary>
        public bool Extract {
            get {
                if ((((this.allLinSlaves.Count > 0) 
                            && ((this.allLinMasters.Count == 0) 
                            && ((this.allCanCommunicationControllers.Count == 0) 
                            && (this.allFlexRayCommunicationControllers.Count == 0))))
                            || this.ShortName.StartsWith("DiagTester_"))) {
                    return false;
                }
                return true;
            }
        }

        
        
        /// <summary>
        /// Ignores null and any group whose key already exists, so the first group added under a
        /// short name wins.
        /// </summary>
        public void AddAssociatedIPduGroup(IIPduGroup iPduGroup) {
            if ((iPduGroup == null)) {
                return;
            }
            string key = Identifiable.makeKey(iPduGroup.ShortName);
            if (this.allAssociatedIPduGroups.ContainsKey(key)) {
                return;
            }
            this.allAssociatedIPduGroups.Add(key, iPduGroup);
        }


        public List<IIPduGroup> AssociatedIPduGroups {
            get {
                // Builds a fresh list in key order on each call. Every collection property of this
                // class works the same way.
                List<IIPduGroup> retVal = new List<IIPduGroup>();
                foreach (KeyValuePair<String, IIPduGroup> entry in this.allAssociatedIPduGroups) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }
        
        /// <summary>
        /// Returns null, not the existing controller, when shortName is already taken, so a caller
        /// that needs the controller either way must fall back to GetCanCommunicationController. A
        /// new controller gets this ECU as owner and this ECU's Package.
        /// </summary>
        public ICanCommunicationController CreateCanCommunicationController(string shortName, string desc) {
            CanCommunicationController canCommunicationController;
            if (this.allCanCommunicationControllers.TryGetValue(shortName, out canCommunicationController)) {
                return null;
            }
            canCommunicationController = new CanCommunicationController(this, this.Package, shortName, desc);
            this.allCanCommunicationControllers.Add(shortName, canCommunicationController);
            return canCommunicationController;
        }
        
        /// <summary>
        /// TryGetValue leaves the out variable null on a miss, so an unknown name yields null. The
        /// other Get methods behave the same way.
        /// </summary>
        public ICanCommunicationController GetCanCommunicationController(string shortName) {
            CanCommunicationController canCommunicationController;
            this.allCanCommunicationControllers.TryGetValue(shortName, out canCommunicationController);
            return canCommunicationController;
        }
        
        public List<ICanCommunicationController> CanCommunicationControllers {
            get {
                List<ICanCommunicationController> retVal = new List<ICanCommunicationController>();
                foreach (KeyValuePair<String, CanCommunicationController> entry in this.allCanCommunicationControllers) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Same create-once rule as the CAN variant. All the FlexRay parameters are handed straight
        /// to the new controller together with this ECU and its Package.
        /// </summary>
        public IFlexRayCommunicationController CreateFlexRayCommunicationController(string shortName, string desc, long? acceptedStartupRange, bool? allowHaltDueToClock, long? allowPassiveToActive, long? clusterDriftDamping, long? decodingCorrection, long? delayCompensationA, long? delayCompensationB, long? externOffsetCorrection, long? externRateCorrection, long? keySlotID, bool? keySlotUsedForStartUp, bool? keySlotUsedForSync, long? latestTx, long? listenTimeout, long? macroInitialOffsetA, long? macroInitialOffsetB, long? maxDrift, long? maxDynamicPayloadLength, long? microInitialOffsetA, long? microInitialOffsetB, long? microPerCycle, double? microPerMacroNom, double? microtickDuration, long? offsetCorrectionOut, long? rateCorrectionOut, long? samplesPerMicrotick, bool? singleSlotEnabled, long? wakeUpPattern) {
            FlexRayCommunicationController flexRayCommunicationController;
            if (this.allFlexRayCommunicationControllers.TryGetValue(shortName, out flexRayCommunicationController)) {
                return null;
            }
            flexRayCommunicationController = new FlexRayCommunicationController(this, this.Package, shortName, desc, 
                    acceptedStartupRange, allowHaltDueToClock, allowPassiveToActive, clusterDriftDamping, decodingCorrection, 
                    delayCompensationA, delayCompensationB, externOffsetCorrection, externRateCorrection, keySlotID, keySlotUsedForStartUp, 
                    keySlotUsedForSync, latestTx, listenTimeout, macroInitialOffsetA, macroInitialOffsetB, maxDrift, maxDynamicPayloadLength, 
                    microInitialOffsetA, microInitialOffsetB, microPerCycle, microPerMacroNom, microtickDuration, offsetCorrectionOut, 
                    rateCorrectionOut, samplesPerMicrotick, singleSlotEnabled, wakeUpPattern);
            this.allFlexRayCommunicationControllers.Add(shortName, flexRayCommunicationController);
            return flexRayCommunicationController;
        }
        
        public IFlexRayCommunicationController GetFlexRayCommunicationController(string shortName) {
            FlexRayCommunicationController flexRayCommunicationController;
            this.allFlexRayCommunicationControllers.TryGetValue(shortName, out flexRayCommunicationController);
            return flexRayCommunicationController;
        }
        
        public List<IFlexRayCommunicationController> FlexRayCommunicationControllers {
            get {
                List<IFlexRayCommunicationController> retVal = new List<IFlexRayCommunicationController>();
                foreach (KeyValuePair<String, FlexRayCommunicationController> entry in this.allFlexRayCommunicationControllers) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }
        
        /// <summary>
        /// Returns null for a duplicate name. Having any LIN master makes Extract return true even
        /// when LIN slaves are present.
        /// </summary>
        public ILinMaster CreateLinMaster(string shortName, string desc, double timeBase, double timeBaseJitter) {
            LinMaster linMaster;
            if (this.allLinMasters.TryGetValue(shortName, out linMaster)) {
                return null;
            }
            linMaster = new LinMaster(this, this.Package, shortName, desc, timeBase, timeBaseJitter);
            this.allLinMasters.Add(shortName, linMaster);
            return linMaster;
        }
        
        public ILinMaster GetLinMaster(string shortName) {
            LinMaster linMaster;
            this.allLinMasters.TryGetValue(shortName, out linMaster);
            return linMaster;
        }
        
        public List<ILinMaster> LinMasters {
            get {
                List<ILinMaster> retVal = new List<ILinMaster>();
                foreach (KeyValuePair<String, LinMaster> entry in this.allLinMasters) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }
        
        /// <summary>
        /// Returns null for a duplicate name. LIN slaves are what can make Extract return false
        /// when no master and no CAN or FlexRay controller exist.
        /// </summary>
        public ILinSlave CreateLinSlave(string shortName, string desc, long configuredNAD, string protocolVersion) {
            LinSlave linSlave;
            if (this.allLinSlaves.TryGetValue(shortName, out linSlave)) {
                return null;
            }
            linSlave = new LinSlave(this, this.Package, shortName, desc, configuredNAD, protocolVersion);
            this.allLinSlaves.Add(shortName, linSlave);
            return linSlave;
        }
        
        public ILinSlave GetLinSlave(string shortName) {
            LinSlave linSlave;
            this.allLinSlaves.TryGetValue(shortName, out linSlave);
            return linSlave;
        }
        
        public List<ILinSlave> LinSlaves {
            get {
                List<ILinSlave> retVal = new List<ILinSlave>();
                foreach (KeyValuePair<String, LinSlave> entry in this.allLinSlaves) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }
        
        /// <summary>
        /// Generic connectors live in their own map, apart from CAN and FlexRay connectors, so a
        /// name taken here can still be used by CreateCanCommunicationConnector.
        /// </summary>
        public ICommunicationConnector CreateCommunicationConnector(string shortName, string desc, IPhysicalChannel channel, ICommunicationController commController) {
            CommunicationConnector communicationConnector;
            if (this.allCommunicationConnectors.TryGetValue(shortName, out communicationConnector)) {
                return null;
            }
            communicationConnector = new CommunicationConnector(this, this.Package, shortName, desc, channel, commController);
            this.allCommunicationConnectors.Add(shortName, communicationConnector);
            return communicationConnector;
        }
        
        public ICommunicationConnector GetCommunicationConnector(string shortName) {
            CommunicationConnector communicationConnector;
            this.allCommunicationConnectors.TryGetValue(shortName, out communicationConnector);
            return communicationConnector;
        }
        
        public List<ICommunicationConnector> CommunicationConnectors {
            get {
                List<ICommunicationConnector> retVal = new List<ICommunicationConnector>();
                foreach (KeyValuePair<String, CommunicationConnector> entry in this.allCommunicationConnectors) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }
        
        /// <summary>
        /// CAN connectors are kept in their own map. A duplicate name within it returns null
        /// instead of the existing connector.
        /// </summary>
        public ICanCommunicationConnector CreateCanCommunicationConnector(string shortName, string desc, IPhysicalChannel channel, ICommunicationController commController) {
            CanCommunicationConnector canCommunicationConnector;
            if (this.allCanCommunicationConnectors.TryGetValue(shortName, out canCommunicationConnector)) {
                return null;
            }
            canCommunicationConnector = new CanCommunicationConnector(this, this.Package, shortName, desc, channel, commController);
            this.allCanCommunicationConnectors.Add(shortName, canCommunicationConnector);
            return canCommunicationConnector;
        }
        
        public ICanCommunicationConnector GetCanCommunicationConnector(string shortName) {
            CanCommunicationConnector canCommunicationConnector;
            this.allCanCommunicationConnectors.TryGetValue(shortName, out canCommunicationConnector);
            return canCommunicationConnector;
        }
        
        public List<ICanCommunicationConnector> CanCommunicationConnectors {
            get {
                List<ICanCommunicationConnector> retVal = new List<ICanCommunicationConnector>();
                foreach (KeyValuePair<String, CanCommunicationConnector> entry in this.allCanCommunicationConnectors) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }

        /// <summary>
        /// The optional wakeUpChannel flag goes to the new connector. A duplicate name returns null
        /// as in the other Create methods.
        /// </summary>
        public IFlexRayCommunicationConnector CreateFlexRayCommunicationConnector(string shortName, string desc, IPhysicalChannel channel, ICommunicationController commController, bool? wakeUpChannel) {
            FlexRayCommunicationConnector flexRayCommunicationConnector;
            if (this.allFlexRayCommunicationConnectors.TryGetValue(shortName, out flexRayCommunicationConnector)) {
                return null;
            }
            flexRayCommunicationConnector = new FlexRayCommunicationConnector(this, this.Package, shortName, desc, channel, 
                    commController, wakeUpChannel);
            this.allFlexRayCommunicationConnectors.Add(shortName, flexRayCommunicationConnector);
            return flexRayCommunicationConnector;
        }
        
        public IFlexRayCommunicationConnector GetFlexRayCommunicationConnector(string shortName) {
            FlexRayCommunicationConnector flexRayCommunicationConnector;
            this.allFlexRayCommunicationConnectors.TryGetValue(shortName, out flexRayCommunicationConnector);
            return flexRayCommunicationConnector;
        }
        
        public List<IFlexRayCommunicationConnector> FlexRayCommunicationConnectors {
            get {
                List<IFlexRayCommunicationConnector> retVal = new List<IFlexRayCommunicationConnector>();
                foreach (KeyValuePair<String, FlexRayCommunicationConnector> entry in this.allFlexRayCommunicationConnectors) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }
        
        /// <summary>
        /// Indexes a received triggering by its PDU's routing signature so that DeriveGateway can
        /// pair it with sent ones. Triggerings whose PDU is not an IIPdu are skipped, as are PDUs
        /// with an empty signature. The same triggering added twice is stored twice. A null
        /// argument throws NullReferenceException on the property access.
        /// </summary>
        public void AddRxIPduTriggering(IIPduTriggering iPduTriggering) {
            if (!(iPduTriggering.IPdu is IIPdu)) {
                return;
            }
            string routingSignature = ((IIPdu)iPduTriggering.IPdu).RoutingSignature;
            if (routingSignature == "") {
                return;
            }
            if (!(this.allRxIPduTriggerings.ContainsKey(routingSignature))) {
                this.allRxIPduTriggerings.Add(routingSignature, new List<IIPduTriggering>());
            }
            this.allRxIPduTriggerings[routingSignature].Add(iPduTriggering);
        }
        
        /// <summary>
        /// Mirror of AddRxIPduTriggering for sent PDUs, filling the Tx index.
        /// </summary>
        public void AddTxIPduTriggering(IIPduTriggering iPduTriggering) {
            if (!(iPduTriggering.IPdu is IIPdu)) {
                return;
            }
            string routingSignature = ((IIPdu)iPduTriggering.IPdu).RoutingSignature;
            if (routingSignature == "") {
                return;
            }
            if (!(this.allTxIPduTriggerings.ContainsKey(routingSignature))) {
                this.allTxIPduTriggerings.Add(routingSignature, new List<IIPduTriggering>());
            }
            this.allTxIPduTriggerings[routingSignature].Add(iPduTriggering);
        }
        
        /// <summary>
        /// Signal counterpart of the PDU indexing. There is no type check here, so every signal
        /// triggering with a non-empty signature is kept.
        /// </summary>
        public void AddRxISignalTriggering(IISignalTriggering iSignalTriggering) {
            string routingSignature = iSignalTriggering.ISignal.RoutingSignature;
            if (routingSignature == "") {
                return;
            }
            if (!(this.allRxISignalTriggerings.ContainsKey(routingSignature))) {
                this.allRxISignalTriggerings.Add(routingSignature, new List<IISignalTriggering>());
            }
            this.allRxISignalTriggerings[routingSignature].Add(iSignalTriggering);
        }
        
        /// <summary>
        /// Mirror of AddRxISignalTriggering for sent signals.
        /// </summary>
        public void AddTxISignalTriggering(IISignalTriggering iSignalTriggering) {
            string routingSignature = iSignalTriggering.ISignal.RoutingSignature;
            if (routingSignature == "") {
                return;
            }
            if (!(this.allTxISignalTriggerings.ContainsKey(routingSignature))) {
                this.allTxISignalTriggerings.Add(routingSignature, new List<IISignalTriggering>());
            }
            this.allTxISignalTriggerings[routingSignature].Add(iSignalTriggering);
        }
        
        /// <summary>
        /// Reads the four indexes as they stand and keeps no state between calls, so it must run
        /// after all triggerings have been added. Calling it again issues the same Create calls on
        /// the gateway again.
        /// </summary>
        public void DeriveGateway(IGateway gateway) {
            // For each received signal triggering, records the sent signal triggerings already
            // covered by a PDU mapping, so that the second pass skips them.
            Dictionary<IISignalTriggering, List<IISignalTriggering>> alreadyDerivedMappings = new Dictionary<IISignalTriggering, List<IISignalTriggering>>();
            foreach (KeyValuePair<string, List<IIPduTriggering>> rxEntry in this.allRxIPduTriggerings) {
                // Only signatures present on both sides can be routed, so an Rx-only signature
                // produces nothing.
                if (this.allTxIPduTriggerings.ContainsKey(rxEntry.Key)) {
                    foreach (IIPduTriggering rxIpdu in rxEntry.Value) {
                        foreach (IIPduTriggering txIpdu in this.allTxIPduTriggerings[rxEntry.Key]) {
                            // A pair that is the same PDU on the same channel is not a route, but
                            // a different channel, or a different PDU with the same signature, is.
                            // Example: PDU P received on channel A and sent on channel B gives one
                            // mapping from A to B.
                            if (((rxIpdu.Parent != txIpdu.Parent) 
                                        || (rxIpdu.IPdu != txIpdu.IPdu))) {
                                gateway.CreateIPduMapping(rxIpdu, false, txIpdu, false);
                                // Every pair of contained signals with equal signatures is noted
                                // as covered, whether or not those signals also appear in the
                                // signal indexes.
                                foreach (IISignalTriggering rxSignal in rxIpdu.ISignalTriggerings) {
                                    foreach (IISignalTriggering txSignal in txIpdu.ISignalTriggerings) {
                                        if ((rxSignal.ISignal.RoutingSignature == txSignal.ISignal.RoutingSignature)) {
                                            if (!(alreadyDerivedMappings.ContainsKey(rxSignal))) {
                                                alreadyDerivedMappings.Add(rxSignal, new List<IISignalTriggering>());
                                            }
                                            alreadyDerivedMappings[rxSignal].Add(txSignal);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Second pass, which adds signal-level routes for signals whose carrying PDUs were not
            // mapped in the first pass.
            foreach (KeyValuePair<string, List<IISignalTriggering>> rxEntry in this.allRxISignalTriggerings) {
                if (this.allTxISignalTriggerings.ContainsKey(rxEntry.Key)) {
                    foreach (IISignalTriggering rxSignal in rxEntry.Value) {
                        foreach (IISignalTriggering txSignal in this.allTxISignalTriggerings[rxEntry.Key]) {
                            // Unlike the PDU pass, only a change of channel counts, so two signal
                            // triggerings on the same channel never map.
                            if ((rxSignal.Parent != txSignal.Parent)) {
                                // Example: if PDU P carries signal S on channels A and B, the
                                // first pass recorded S(A) to S(B), so no separate signal mapping
                                // is made. If S instead sits in PDU Q1 on A and PDU Q2 on B with
                                // different PDU signatures, no PDU mapping covered it and it is
                                // mapped here.
                                if (!(alreadyDerivedMappings.ContainsKey(rxSignal) && alreadyDerivedMappings[rxSignal].Contains(txSignal) == true)) {
                                    gateway.CreateSignalMapping(rxSignal, txSignal);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
