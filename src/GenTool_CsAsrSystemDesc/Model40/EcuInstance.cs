/*
 * Models one ECU: nullable communication settings, the CAN, LIN and FlexRay controllers and
 * connectors it creates and owns, its associated IPdu groups, and indexes of received and
 * transmitted PDU and signal triggerings keyed by routing signature. Callers fill those indexes
 * through the Add...Triggering methods and then call DeriveGateway, which pairs Tx and Rx entries
 * sharing a signature and writes IPdu and signal mappings into the gateway passed in. Every named
 * collection is a SortedDictionary, so the list properties return fresh copies in key order and
 * the Create methods refuse a repeated name by returning null. Extract decides from the controller
 * collections and the short name whether the ECU is extracted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GenTool_CsAsrSystemDesc.Model40
{
    class EcuInstance : Identifiable, IEcuInstance
    {
        /// <summary>
        /// Each ECU has its own Extractable; RegisterEcu and RegisteredEcus only forward to it.
        /// </summary>
        private readonly Extractable extractable;

        public EcuInstance(string package, string shortName, string desc)
            : base(package, shortName, desc)
        {
            extractable = new Extractable();
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get { return extractable.RegisteredEcus; }
        }

        /// <summary>
        /// This and the other nullable settings below stay null until a caller assigns them, so an
        /// unset value can be told apart from false or zero.
        /// </summary>
        private double? comConfigurationRxTimeBase = null;

        public double? ComConfigurationRxTimeBase
        {
            get { return comConfigurationRxTimeBase; }
            set { comConfigurationRxTimeBase = value; }
        }

        private double? comConfigurationTxTimeBase = null;

        public double? ComConfigurationTxTimeBase
        {
            get { return comConfigurationTxTimeBase; }
            set { comConfigurationTxTimeBase = value; }
        }

        private bool? comEnableMdtForCyclicTransmission = null;

        public bool? ComEnableMdtForCyclicTransmission
        {
            get { return comEnableMdtForCyclicTransmission; }
            set { comEnableMdtForCyclicTransmission = value; }
        }

        private long? diagnosticAddress = null;

        public long? DiagnosticAddress
        {
            get { return diagnosticAddress; }
            set { diagnosticAddress = value; }
        }

        private bool? sleepModeSupported = null;

        public bool? SleepModeSupported
        {
            get { return sleepModeSupported; }
            set { sleepModeSupported = value; }
        }

        private bool? wakeUpOverBusSupported = null;

        public bool? WakeUpOverBusSupported
        {
            get { return wakeUpOverBusSupported; }
            set { wakeUpOverBusSupported = value; }
        }

        /// <summary>
        /// Starts at -1 and changes only through the setter; no other member of this class uses it.
        /// </summary>
        private int index = -1;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// The nullable enum, like the other settings, is null until set.
        /// </summary>
        private OvtpOperationMode? ovtpOperationMode = null;

        public OvtpOperationMode? OvtpOperationMode
        {
            get { return ovtpOperationMode; }
            set { ovtpOperationMode = value; }
        }

        private long? ovtpEcuAddress = null;

        public long? OvtpEcuAddress
        {
            get { return ovtpEcuAddress; }
            set { ovtpEcuAddress = value; }
        }

        /// <summary>
        /// Computed on every read from the current controller collections and short name, so the
        /// result can change as controllers are created.
        /// </summary>
        public bool Extract
        {
            get
            {
                // A LIN slave on its own keeps the ECU out. For example, one LinSlave with zero
                // LinMasters, CAN and FlexRay controllers gives false, while the same ECU with one
                // CAN controller added gives true. Only these four counts are checked here.
                if ((allLinSlaves.Count > 0) && (allLinMasters.Count == 0) && (allCanCommunicationControllers.Count == 0) && (allFlexrayCommunicationControllers.Count == 0))
                {
                    return false;
                }
                // An ECU whose short name begins with DiagTester_ is also left out, whatever
                // controllers it has.
                if (ShortName.StartsWith("DiagTester_"))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Keyed by makeKey of the group's short name, so a later group with the same key is
        /// ignored and the first one kept.
        /// </summary>
        private readonly SortedDictionary<string, IISignalIPduGroup> allAssociatedComIPduGroups 
            = new SortedDictionary<string, IISignalIPduGroup>();

        public void AddAssociatedComIPduGroup(IISignalIPduGroup iSignalIPduGroup)
        {
            // A null group is dropped silently instead of causing an exception.
            if (iSignalIPduGroup is null)
            {
                return;
            }
            string key = makeKey(iSignalIPduGroup.ShortName);
            if (allAssociatedComIPduGroups.ContainsKey(key))
            {
                return;
            }
            allAssociatedComIPduGroups.Add(key, iSignalIPduGroup);
        }

        /// <summary>
        /// Builds a new list on each call, in sorted key order; changing it does not alter the
        /// stored groups.
        /// </summary>
        public List<IISignalIPduGroup> AssociatedComIPduGroups
        {
            get
            {
                List<IISignalIPduGroup> retVal = new List<IISignalIPduGroup>();
                foreach (KeyValuePair<string, IISignalIPduGroup> kvp in allAssociatedComIPduGroups)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Same rules as the Com groups: makeKey of the short name as key, nulls and repeated keys
        /// ignored.
        /// </summary>
        private readonly SortedDictionary<string, IPdurIPduGroup> allAssociatedPdurIPduGroups 
            = new SortedDictionary<string, IPdurIPduGroup>();

        public void AddAssociatedPdurIPduGroup(IPdurIPduGroup pdurIPduGroup)
        {
            if (pdurIPduGroup is null)
            {
                return;
            }
            string key = makeKey(pdurIPduGroup.ShortName);
            if (allAssociatedPdurIPduGroups.ContainsKey(key))
            {
                return;
            }
            allAssociatedPdurIPduGroups.Add(key, pdurIPduGroup);
        }

        public List<IPdurIPduGroup> AssociatedPdurIPduGroups 
        { 
            get
            {
                List<IPdurIPduGroup> retVal = new List<IPdurIPduGroup>();
                foreach (KeyValuePair<string, IPdurIPduGroup> kvp in allAssociatedPdurIPduGroups)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Controllers are keyed by the raw short name, not makeKey, so
        /// GetCanCommunicationController must be passed exactly the same name; a null name makes
        /// the dictionary throw.
        /// </summary>
        private readonly SortedDictionary<string, CanCommunicationController> allCanCommunicationControllers
            = new SortedDictionary<string, CanCommunicationController>();

        public ICanCommunicationController CreateCanCommunicationController(string shortName, string desc)
        {
            // A repeated name returns null and leaves the existing controller in place, so callers
            // must check the result for null.
            if (allCanCommunicationControllers.TryGetValue(shortName, out CanCommunicationController retVal))
            {
                return null;
            }
            // The controller gets this ECU as its parent and the ECU's Package.
            retVal = new CanCommunicationController(this, Package, shortName, desc);
            allCanCommunicationControllers.Add(shortName, retVal);
            return retVal;
        }

        public ICanCommunicationController GetCanCommunicationController(string shortName)
        {
            // TryGetValue leaves retVal null for an unknown name, so a miss returns null instead
            // of throwing.
            allCanCommunicationControllers.TryGetValue(shortName, out CanCommunicationController retVal);
            return retVal;
        }

        public List<ICanCommunicationController> CanCommunicationControllers 
        { 
            get
            {
                List<ICanCommunicationController> retVal = new List<ICanCommunicationController>();
                foreach (KeyValuePair<string, CanCommunicationController> kvp in allCanCommunicationControllers)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }


        /// <summary>
        /// Connectors use the same raw-name keying and null-on-duplicate rule as the controllers.
        /// </summary>
        private readonly SortedDictionary<string, CanCommunicationConnector> allCanCommunicationConnectors
            = new SortedDictionary<string, CanCommunicationConnector>();

        /// <summary>
        /// The controller argument is handed to the connector as given; this method does not check
        /// that it belongs to this ECU or that it is not null.
        /// </summary>
        public ICanCommunicationConnector CreateCanCommunicationConnector(string shortName, string desc, ICommunicationController commController)
        {
            if (allCanCommunicationConnectors.TryGetValue(shortName, out CanCommunicationConnector retVal))
            {
                return null;
            }
            retVal = new CanCommunicationConnector(this, Package, shortName, desc, commController);
            allCanCommunicationConnectors.Add(shortName, retVal);
            return retVal;
        }
        public ICanCommunicationConnector GetCanCommunicationConnector(string shortName)
        {
            allCanCommunicationConnectors.TryGetValue(shortName, out CanCommunicationConnector retVal);
            return retVal;
        }
        public List<ICanCommunicationConnector> CanCommunicationConnectors
        {
            get
            {
                List<ICanCommunicationConnector> retVal = new List<ICanCommunicationConnector>();
                foreach (KeyValuePair<string, CanCommunicationConnector> kvp in allCanCommunicationConnectors)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }

        /// <summary>
        /// The LIN master and slave dictionaries also feed the Extract check, besides holding the
        /// objects.
        /// </summary>
        private readonly SortedDictionary<string, LinMaster> allLinMasters
            = new SortedDictionary<string, LinMaster>();

        /// <summary>
        /// A repeated name returns null; the new master takes this ECU as parent and its Package.
        /// </summary>
        public ILinMaster CreateLinMaster(string shortName, string desc)
        {
            if (allLinMasters.TryGetValue(shortName, out LinMaster retVal))
            {
                return null;
            }
            retVal = new LinMaster(this, Package, shortName, desc);
            allLinMasters.Add(shortName, retVal);
            return retVal;
        }

        public ILinMaster GetLinMaster(string shortName)
        {
            allLinMasters.TryGetValue(shortName, out LinMaster retVal);
            return retVal;
        }

        public List<ILinMaster> LinMasters
        {
            get
            {
                List<ILinMaster> retVal = new List<ILinMaster>();
                foreach (KeyValuePair<string, LinMaster> kvp in allLinMasters)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Counted by Extract: an ECU whose only controllers are LIN slaves is not extracted.
        /// </summary>
        private readonly SortedDictionary<string, LinSlave> allLinSlaves
            = new SortedDictionary<string, LinSlave>();

        /// <summary>
        /// A repeated name returns null and keeps the first slave.
        /// </summary>
        public ILinSlave CreateLinSlave(string shortName, string desc)
        {
            if (allLinSlaves.TryGetValue(shortName, out LinSlave retVal))
            {
                return null;
            }
            retVal = new LinSlave(this, Package, shortName, desc);
            allLinSlaves.Add(shortName, retVal);
            return retVal;
        }

        public ILinSlave GetLinSlave(string shortName)
        {
            allLinSlaves.TryGetValue(shortName, out LinSlave retVal);
            return retVal;
        }

        public List<ILinSlave> LinSlaves
        {
            get
            {
                List<ILinSlave> retVal = new List<ILinSlave>();
                foreach (KeyValuePair<string, LinSlave> kvp in allLinSlaves)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }

        /// <summary>
        /// LIN connectors follow the same keying and duplicate rules as the CAN connectors.
        /// </summary>
        private readonly SortedDictionary<string, LinCommunicationConnector> allLinCommunicationConnectors
            = new SortedDictionary<string, LinCommunicationConnector>();

        /// <summary>
        /// initialNAD is passed to the connector as given, null included, with no range check here.
        /// </summary>
        public ILinCommunicationConnector CreateLinCommunicationConnector(string shortName, string desc, ICommunicationController commController,
            long? initialNAD)
        {
            if (allLinCommunicationConnectors.TryGetValue(shortName, out LinCommunicationConnector retVal))
            {
                return null;
            }
            retVal = new LinCommunicationConnector(this, Package, shortName, desc, commController, initialNAD);
            allLinCommunicationConnectors.Add(shortName, retVal);
            return retVal;
        }
        public ILinCommunicationConnector GetLinCommunicationConnector(string shortName)
        {
            allLinCommunicationConnectors.TryGetValue(shortName, out LinCommunicationConnector retVal);
            return retVal;
        }
        public List<ILinCommunicationConnector> LinCommunicationConnectors
        {
            get
            {
                List<ILinCommunicationConnector> retVal = new List<ILinCommunicationConnector>();
                foreach (KeyValuePair<string, LinCommunicationConnector> kvp in allLinCommunicationConnectors)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }

        /// <summary>
        /// FlexRay controllers are also counted by Extract, so one of them keeps a LIN-slave ECU
        /// extractable.
        /// </summary>
        private readonly SortedDictionary<string, FlexrayCommunicationController> allFlexrayCommunicationControllers
            = new SortedDictionary<string, FlexrayCommunicationController>();

        public IFlexrayCommunicationController CreateFlexrayCommunicationController(string shortName, string desc)
        {
            if (allFlexrayCommunicationControllers.TryGetValue(shortName, out FlexrayCommunicationController retVal))
            {
                return null;
            }
            retVal = new FlexrayCommunicationController(this, Package, shortName, desc);
            allFlexrayCommunicationControllers.Add(shortName, retVal);
            return retVal;
        }

        public IFlexrayCommunicationController GetFlexrayCommunicationController(string shortName)
        {
            allFlexrayCommunicationControllers.TryGetValue(shortName, out FlexrayCommunicationController retVal);
            return retVal;
        }

        public List<IFlexrayCommunicationController> FlexrayCommunicationControllers
        {
            get
            {
                List<IFlexrayCommunicationController> retVal = new List<IFlexrayCommunicationController>();
                foreach (KeyValuePair<string, FlexrayCommunicationController> kvp in allFlexrayCommunicationControllers)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }

        private readonly SortedDictionary<string, FlexrayCommunicationConnector> allFlexrayCommunicationConnectors
            = new SortedDictionary<string, FlexrayCommunicationConnector>();

        /// <summary>
        /// wakeUpChannel is passed through as given; null is allowed by its type.
        /// </summary>
        public IFlexrayCommunicationConnector CreateFlexrayCommunicationConnector(string shortName, string desc, ICommunicationController commController,
            bool? wakeUpChannel)
        {
            if (allFlexrayCommunicationConnectors.TryGetValue(shortName, out FlexrayCommunicationConnector retVal))
            {
                return null;
            }
            retVal = new FlexrayCommunicationConnector(this, Package, shortName, desc, commController, wakeUpChannel);
            allFlexrayCommunicationConnectors.Add(shortName, retVal);
            return retVal;
        }
        public IFlexrayCommunicationConnector GetFlexrayCommunicationConnector(string shortName)
        {
            allFlexrayCommunicationConnectors.TryGetValue(shortName, out FlexrayCommunicationConnector retVal);
            return retVal;
        }
        public List<IFlexrayCommunicationConnector> FlexrayCommunicationConnectors
        {
            get
            {
                List<IFlexrayCommunicationConnector> retVal = new List<IFlexrayCommunicationConnector>();
                foreach (KeyValuePair<string, FlexrayCommunicationConnector> kvp in allFlexrayCommunicationConnectors)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Rx PDU triggerings grouped under the IPdu's whole RoutingSignature; several triggerings
        /// can share a key and are appended in call order. DeriveGateway looks each Tx key up here.
        /// </summary>
        private readonly SortedDictionary<string, List<IPduTriggering>> allRxPduTriggerings
            = new SortedDictionary<string, List<IPduTriggering>>();

        public void AddRxPduTriggering(IPduTriggering pduTriggering)
        {
            // Reads pduTriggering.IPdu directly, so neither the triggering nor its IPdu may be
            // null.
            string key = pduTriggering.IPdu.RoutingSignature;
            if (!allRxPduTriggerings.ContainsKey(key))
            {
                allRxPduTriggerings.Add(key, new List<IPduTriggering>());
            }
            allRxPduTriggerings[key].Add(pduTriggering);
        }

        /// <summary>
        /// Tx PDU triggerings grouped under each ';'-separated part of the routing signature, so
        /// one Tx triggering can appear under several keys while Rx ones appear under one.
        /// </summary>
        private readonly SortedDictionary<string, List<IPduTriggering>> allTxPduTriggerings
            = new SortedDictionary<string, List<IPduTriggering>>();

        public void AddTxPduTriggering(IPduTriggering pduTriggering)
        {
            // For signature "A;B;C" the loop files the triggering under "A" and "B", and the code
            // after it files it under the remaining "C"; a signature with no ';' skips the loop
            // and lands under its whole value. Adjacent or trailing separators yield an
            // empty-string key.
            string key = pduTriggering.IPdu.RoutingSignature;
            int ndx = key.IndexOf(';');
            while (ndx >= 0)
            {
                string subKey = key.Substring(0, ndx);
                // key keeps only the text after the separator, so the next IndexOf finds the
                // following part.
                key = key.Substring(ndx+1);
                if (!allTxPduTriggerings.ContainsKey(subKey))
                {
                    allTxPduTriggerings.Add(subKey, new List<IPduTriggering>());
                }
                allTxPduTriggerings[subKey].Add(pduTriggering);
                ndx = key.IndexOf(';');
            }
            // Handles the last part, which no ';' follows, so it is never reached inside the loop.
            if (!allTxPduTriggerings.ContainsKey(key))
            {
                allTxPduTriggerings.Add(key, new List<IPduTriggering>());
            }
            allTxPduTriggerings[key].Add(pduTriggering);
        }

        /// <summary>
        /// Rx and Tx signal triggerings are both keyed by the whole ISignal RoutingSignature,
        /// without splitting on ';'.
        /// </summary>
        private readonly SortedDictionary<string, List<IISignalTriggering>> allRxISignalTriggerings
            = new SortedDictionary<string, List<IISignalTriggering>>();

        public void AddRxISignalTriggering(IISignalTriggering iSignalTriggering)
        {
            // Reads iSignalTriggering.ISignal directly, so neither may be null.
            string key = iSignalTriggering.ISignal.RoutingSignature;
            if (!allRxISignalTriggerings.ContainsKey(key))
            {
                allRxISignalTriggerings.Add(key, new List<IISignalTriggering>());
            }
            allRxISignalTriggerings[key].Add(iSignalTriggering);
        }

        private readonly SortedDictionary<string, List<IISignalTriggering>> allTxISignalTriggerings
            = new SortedDictionary<string, List<IISignalTriggering>>();

        public void AddTxISignalTriggering(IISignalTriggering iSignalTriggering)
        {
            string key = iSignalTriggering.ISignal.RoutingSignature;
            if (!allTxISignalTriggerings.ContainsKey(key))
            {
                allTxISignalTriggerings.Add(key, new List<IISignalTriggering>());
            }
            allTxISignalTriggerings[key].Add(iSignalTriggering);
        }


        /// <summary>
        /// Runs in two passes: first PDU-level mappings, then signal-level mappings for Rx/Tx
        /// signal pairs not already carried inside a mapped PDU. It only reads the four triggering
        /// indexes, so all Add...Triggering calls must come before it.
        /// </summary>
        public void DeriveGateway(IGateway gateway)
        {
            // Records, for each Rx signal triggering inside a mapped Rx PDU, the Tx signal
            // triggerings it already reaches through that PDU mapping; the second pass reads it to
            // avoid repeating those pairs as signal mappings.
            Dictionary<IISignalTriggering, List<IISignalTriggering>> mappedSignals 
                = new Dictionary<IISignalTriggering, List<IISignalTriggering>>();
            foreach (KeyValuePair<string, List<IPduTriggering>> TxPduKvp in allTxPduTriggerings)
            {
                // A Tx key with no Rx entry has no source; only triggerings whose IPdu has the
                // Target routing direction are reported, others are skipped without output.
                if (!allRxPduTriggerings.ContainsKey(TxPduKvp.Key))
                {
                    foreach (IPduTriggering pduTrig in TxPduKvp.Value)
                    {
                        if (pduTrig.IPdu.RoutingDirection == RoutingDirection.Target)
                        {
                            GenTool_CsAsrSystemDesc.Logging.VConsole.WriteWarning("ECU {0} receives no source pdu for routing pdu {1}",
                                ShortName, pduTrig.IPdu.ShortName);
                        }
                    }
                    continue;
                }
                foreach (IPduTriggering txPduTrig in TxPduKvp.Value)
                {
                    foreach (IPduTriggering rxPduTrig in allRxPduTriggerings[TxPduKvp.Key])
                    {
                        // A pair is mapped unless it is the same IPdu on the same parent. For
                        // example, one IPdu on two different parents is mapped, and so are two
                        // different IPdus on one parent.
                        if (rxPduTrig.Parent != txPduTrig.Parent || rxPduTrig.IPdu != txPduTrig.IPdu)
                        {
                            // Every qualifying Rx/Tx pair gets one IPdu mapping, whether or not
                            // any of their signals match.
                            gateway.CreateIPduMapping(rxPduTrig, txPduTrig, false);
                            foreach (IISignalTriggeringRefConditional isigTrigRef in rxPduTrig.ISignalTriggeringRefConditionals)
                            {
                                // Rx signal refs with no triggering or no signal are passed over.
                                if (isigTrigRef.ISignalTriggering != null && isigTrigRef.ISignalTriggering.ISignal != null)
                                {
                                    foreach (IISignalTriggeringRefConditional outIsigTrigRef in txPduTrig.ISignalTriggeringRefConditionals)
                                    {
                                        // Signals inside the two PDUs are matched by equal
                                        // RoutingSignature; Tx refs with no triggering or signal
                                        // are passed over.
                                        if (outIsigTrigRef.ISignalTriggering != null && outIsigTrigRef.ISignalTriggering.ISignal != null
                                            && isigTrigRef.ISignalTriggering.ISignal.RoutingSignature == outIsigTrigRef.ISignalTriggering.ISignal.RoutingSignature)
                                        {
                                            if (!mappedSignals.ContainsKey(isigTrigRef.ISignalTriggering))
                                            {
                                                mappedSignals.Add(isigTrigRef.ISignalTriggering,
                                                    new List<IISignalTriggering>());
                                            }
                                            // The same pair can be added more than once when
                                            // several PDU pairs carry it; the Contains check in
                                            // the second pass is unaffected by repeats.
                                            mappedSignals[isigTrigRef.ISignalTriggering].Add(outIsigTrigRef.ISignalTriggering);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Second pass: Rx and Tx signal triggerings with the same signature are paired
            // directly, independent of the PDU pass.
            foreach (KeyValuePair<string, List<IISignalTriggering>> iSigTrigKvp in allRxISignalTriggerings)
            {
                if (allTxISignalTriggerings.ContainsKey(iSigTrigKvp.Key))
                {
                    foreach (IISignalTriggering inSigTrig in iSigTrigKvp.Value)
                    {
                        foreach (IISignalTriggering outSigTrig in allTxISignalTriggerings[iSigTrigKvp.Key])
                        {
                            // Pairs on the same parent are skipped.
                            if (inSigTrig.Parent != outSigTrig.Parent)
                            {
                                // Skipped when the first pass already recorded this exact Rx-to-Tx
                                // pair. For example, if Rx S1 was recorded with Tx S2, the pair
                                // (S1, S2) is skipped while (S1, S3) is still mapped.
                                if (!(mappedSignals.ContainsKey(inSigTrig) && mappedSignals[inSigTrig].Contains(outSigTrig)))
                                {
                                    gateway.CreateSignalMapping(inSigTrig, outSigTrig);
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
