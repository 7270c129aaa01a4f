using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Base class for CAN-PHYSICAL-CHANNEL, LIN-MASTER, FLEXRAY-CHANNEL, ...
    /// Represents a physical bus / communication channel / physical channel / ...
    /// </summary>
    internal abstract class PhysicalChannel : Identifiable, IPhysicalChannel
    {
        //
        // fields
        //
        CommunicationClusterContent parent;
        /// <summary>
        /// key = PackageName.ShortName of child CommunicationConnector.
        /// STRING is not a good trimmer, because DEV writes ecuC names with more than 60 characters.
        /// </summary>
        SortedDictionary<string, CommunicationConnectorRefConditional> allCommunicationConnectorRefConditionals = new SortedDictionary<string, CommunicationConnectorRefConditional>();
        /// <summary>
        /// key = ShortName
        /// STRING is not a good trimmer, because DEV writes ecuC names with more than 60 characters.
        /// </summary>
        SortedDictionary<string, CanFrameTriggering> allCanFrameTriggerings = new SortedDictionary<string, CanFrameTriggering>();
        /// <summary>
        /// key = (CAN)Identifier
        /// </summary>
        SortedDictionary<Int64, CanFrameTriggering> allCanFrameTriggeringsByID = new SortedDictionary<Int64, CanFrameTriggering>();

        /// <summary>
        /// key = ShortName
        /// STRING is not a good trimmer, because DEV writes ecuC names with more than 60 characters.
        /// </summary>
        SortedDictionary<string, LinFrameTriggering> allLinFrameTriggerings = new SortedDictionary<string, LinFrameTriggering>();

        /// <summary>
        /// key = ShortName
        /// STRING is not a good trimmer, because DEV writes ecuC names with more than 60 characters.
        /// </summary>
        SortedDictionary<string, FlexrayFrameTriggering> allFlexrayFrameTriggerings = new SortedDictionary<string, FlexrayFrameTriggering>();

        /// <summary>
        /// key = ShortName
        /// STRING is not a good trimmer, because DEV writes ecuC names with more than 60 characters.
        /// </summary>
        SortedDictionary<string, PduTriggering> allPduTriggerings = new SortedDictionary<string, PduTriggering>();

        /// <summary>
        /// key = ShortName
        /// STRING is not a good trimmer, because DEV writes ecuC names with more than 60 characters.
        /// </summary>
        SortedDictionary<string, ISignalTriggering> allISignalTriggerings = new SortedDictionary<string, ISignalTriggering>();

        //
        // constructors
        //
        /// <summary>
        /// Derived class must call this constructor.
        /// </summary>
        /// <param name="parent">CommunicationClusterContent</param>
        protected PhysicalChannel(CommunicationClusterContent parent, String package, String shortName, String desc)
            : base(package, shortName, desc)
        {
            // The parent is stored as given, with no null check here.
            this.parent = parent;
        }

        //
        // properties
        //
        /// <summary>
        /// Backlink to CommunicationClusterContent object.
        /// </summary>
        public ICommunicationClusterContent Parent
        {
            get { return parent; } 
        }

        /// <summary>
        /// This method is a kind of "factory" / constructor for contained ICommunicationConnectorRefConditional.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        public ICommunicationConnectorRefConditional CreateCommunicationConnectorRefConditional(ICommunicationConnector communicationConnector)
        {
            if (communicationConnector == null)
            {
                return null;
            }
            // The key takes the ShortName of the connector's Parent, or of its ParentMachine when
            // Parent is null. If both are null this throws.
            // GetCommunicationConnectorRefConditional builds the same key, and both must stay in
            // step.
            string key = makeKey(communicationConnector.Parent != null ? communicationConnector.Parent.ShortName : communicationConnector.ParentMachine.ShortName, communicationConnector.ShortName);

            CommunicationConnectorRefConditional obj;
            // An already registered connector yields null, not the stored entry. A null argument
            // also yields null, so callers cannot tell the two cases apart.
            if (allCommunicationConnectorRefConditionals.TryGetValue(key, out obj))
            {
                return null;
            }
            obj = new CommunicationConnectorRefConditional(communicationConnector); 
            allCommunicationConnectorRefConditionals.Add(key, obj);
            return obj;
        }

        /// <summary>
        /// Return 'null' if the key didn't exist.
        /// Note: This method REALLY ASSUMES the ShortName is unique.
        /// </summary>
        public ICommunicationConnectorRefConditional GetCommunicationConnectorRefConditional(ICommunicationConnector communicationConnector)
        {
            if (communicationConnector == null)
            {
                return null;
            }
            // Same key formula as in CreateCommunicationConnectorRefConditional.
            string key = makeKey(communicationConnector.Parent != null ? communicationConnector.Parent.ShortName : communicationConnector.ParentMachine.ShortName, communicationConnector.ShortName);

            CommunicationConnectorRefConditional obj;
            allCommunicationConnectorRefConditionals.TryGetValue(key, out obj);
            return obj;
        }

        public List<ICommunicationConnectorRefConditional> CommunicationConnectorRefConditionals
        {
            get
            {
                // convert collection
                List<ICommunicationConnectorRefConditional> communicationConnectorRefConditionals = new List<ICommunicationConnectorRefConditional>();

                // Entries come out in the order of the combined key.
                foreach (KeyValuePair<string, CommunicationConnectorRefConditional> entry in allCommunicationConnectorRefConditionals)
                {
                    communicationConnectorRefConditionals.Add(entry.Value);
                }
                return communicationConnectorRefConditionals;
            }
        }

        /// <summary>
        /// This method is a kind of "factory" / constructor for contained ICanFrameTriggering.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        public ICanFrameTriggering CreateCanFrameTriggering(String shortName, String desc, IFrame frame, CanAddressingMode addressingMode, Int64 identifier, Boolean unique) // DRIVE5.3
        {
            // .. check if ShortName already exists
            CanFrameTriggering obj;
            // The triggering maps use the raw shortName as key, while the connector map goes
            // through makeKey. A null shortName makes SortedDictionary throw
            // ArgumentNullException.
            if (allCanFrameTriggerings.TryGetValue(shortName, out obj))
            {
                return null;
            }
            // The ShortName check runs first, and both checks finish before anything is added, so
            // a rejected call leaves both maps unchanged. With unique false, the identifier is
            // neither checked nor indexed, so several triggerings may share one CAN identifier.
            if (unique)
            {
                // .. check if Identifier already exists (with a different shortName)
                if (allCanFrameTriggeringsByID.TryGetValue(identifier, out obj))
                {
                    return null;
                }
            }

            // .. create new object and register it
            obj = new CanFrameTriggering(this, Package, shortName, desc, frame, addressingMode, identifier);
            // The new triggering gets this channel's Package.
            allCanFrameTriggerings.Add(shortName, obj);
            if (unique)
            {
                // Only triggerings created with unique set go into the identifier index.
                allCanFrameTriggeringsByID.Add(identifier, obj);
            }
            return obj;
        }

        /// <summary>
        /// Return 'null' if the shortName didn't exist.
        /// </summary>
        public ICanFrameTriggering GetCanFrameTriggering(String shortName)
        {
            // Covers all CAN triggerings, whatever the unique flag was at creation.
            CanFrameTriggering obj;
            allCanFrameTriggerings.TryGetValue(shortName, out obj);
            return obj;
        }

        /// <summary>
        /// Return 'null' if the identifer didn't exist.
        /// </summary>
        public ICanFrameTriggering GetCanFrameTriggering(Int64 identifier)
        {
            // Finds only triggerings created with unique set. Others return null even when their
            // identifier matches.
            CanFrameTriggering obj;
            allCanFrameTriggeringsByID.TryGetValue(identifier, out obj);
            return obj;
        }

        public List<ICanFrameTriggering> CanFrameTriggerings
        {
            get
            {
                // turn sorted dictionary into an unsorted list
                List<ICanFrameTriggering> canFrameTriggerings = new List<ICanFrameTriggering>();

                // The list follows the ShortName order of the dictionary and is rebuilt on each
                // call.
                foreach (KeyValuePair<string, CanFrameTriggering> entry in allCanFrameTriggerings)
                {
                    canFrameTriggerings.Add(entry.Value);
                }
                return canFrameTriggerings;
            }
        }

        /// <summary>
        /// This method is a kind of "factory" / constructor for contained ILinFrameTriggering.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        public ILinFrameTriggering CreateLinFrameTriggering(String shortName, String desc, IFrame frame, Int64? identifier, LinChecksumType? linChecksum) // DRIVE6.0 -- Maerz2010
        {
            // .. check if ShortName already exists
            LinFrameTriggering obj;
            // Only the ShortName is checked, so two LIN triggerings with the same identifier are
            // both accepted.
            if (allLinFrameTriggerings.TryGetValue(shortName, out obj))
            {
                return null;
            }

            // .. create new object and register it
            obj = new LinFrameTriggering(this, Package, shortName, desc, frame, identifier, linChecksum);
            allLinFrameTriggerings.Add(shortName, obj);
            return obj;
        }

        /// <summary>
        /// Return 'null' if the shortName didn't exist.
        /// </summary>
        public ILinFrameTriggering GetLinFrameTriggering(String shortName)
        {
            LinFrameTriggering obj;
            allLinFrameTriggerings.TryGetValue(shortName, out obj);
            return obj;
        }

        public List<ILinFrameTriggering> LinFrameTriggerings
        {
            get
            {
                // turn sorted dictionary into an unsorted list
                List<ILinFrameTriggering> linFrameTriggerings = new List<ILinFrameTriggering>();

                foreach (KeyValuePair<string, LinFrameTriggering> entry in allLinFrameTriggerings)
                {
                    linFrameTriggerings.Add(entry.Value);
                }
                return linFrameTriggerings;
            }
        }

        /// <summary>
        /// This method is a kind of "factory" / constructor for contained IFlexrayFrameTriggering.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        public IFlexrayFrameTriggering CreateFlexrayFrameTriggering(String shortName, String desc, IFrame frame, Boolean? allowDynamicLSduLength, Int64? messageId, Boolean payloadPreambleIndicator) // DRIVE6.0 - Nov2010
        {
            // .. check if ShortName already exists
            FlexrayFrameTriggering obj;
            // The messageId is not checked for clashes, so uniqueness rests on the ShortName only.
            if (allFlexrayFrameTriggerings.TryGetValue(shortName, out obj))
            {
                return null;
            }

            // .. create new object and register it
            obj = new FlexrayFrameTriggering(this, Package, shortName, desc, frame, allowDynamicLSduLength, messageId, payloadPreambleIndicator);
            allFlexrayFrameTriggerings.Add(shortName, obj);
            return obj;
        }

        /// <summary>
        /// Return 'null' if the shortName didn't exist.
        /// </summary>
        public IFlexrayFrameTriggering GetFlexrayFrameTriggering(String shortName)
        {
            FlexrayFrameTriggering obj;
            allFlexrayFrameTriggerings.TryGetValue(shortName, out obj);
            return obj;
        }

        public List<IFlexrayFrameTriggering> FlexrayFrameTriggerings
        {
            get
            {
                // turn sorted dictionary into an unsorted list
                List<IFlexrayFrameTriggering> flexrayFrameTriggerings = new List<IFlexrayFrameTriggering>();

                foreach (KeyValuePair<string, FlexrayFrameTriggering> entry in allFlexrayFrameTriggerings)
                {
                    flexrayFrameTriggerings.Add(entry.Value);
                }
                return flexrayFrameTriggerings;
            }
        }

        /// <summary>
        /// This method is a kind of "factory" / constructor for contained IPduTriggering.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        public IPduTriggering CreatePduTriggering(String shortName, String desc, IPdu iPdu)
        {
            // .. check if ShortName already exists
            PduTriggering obj;
            // PDU triggerings are keyed by ShortName alone within this channel. PdurIPduGroup
            // refers to them by a key that also carries the names of their parents.
            if (allPduTriggerings.TryGetValue(shortName, out obj))
            {
                return null;
            }

            // .. create new object and register it
            obj = new PduTriggering(this, Package, shortName, desc, iPdu);
            allPduTriggerings.Add(shortName, obj);
            return obj;
        }

        /// <summary>
        /// Return 'null' if the shortName didn't exist.
        /// </summary>
        public IPduTriggering GetPduTriggering(String shortName)
        {
            PduTriggering obj;
            allPduTriggerings.TryGetValue(shortName, out obj);
            return obj;
        }

        public List<IPduTriggering> PduTriggerings
        {
            get
            {
                // turn sorted dictionary into an unsorted list
                List<IPduTriggering> iPduTriggerings = new List<IPduTriggering>();

                // The list follows the ShortName order of the dictionary and is rebuilt on each
                // call.
                foreach (KeyValuePair<string, PduTriggering> entry in allPduTriggerings)
                {
                    iPduTriggerings.Add(entry.Value);
                }
                return iPduTriggerings;
            }
        }
        
        /// <summary>
        /// This method is a kind of "factory" / constructor for contained ISignalTriggering.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        public IISignalTriggering CreateISignalTriggering(String shortName, String desc, IISignal iSignal) // DRIVE6.0 -- Nov2010
        {
            // .. check if ShortName already exists
            ISignalTriggering obj;
            // Both CreateISignalTriggering overloads share one map. A signal triggering and a
            // signal group triggering therefore cannot have the same ShortName: the second one is
            // refused with null.
            if (allISignalTriggerings.TryGetValue(shortName, out obj))
            {
                return null;
            }

            // .. create new object and register it
            obj = new ISignalTriggering(this, Package, shortName, desc, iSignal);
            allISignalTriggerings.Add(shortName, obj);
            return obj;
        }

        /// <summary>
        /// This method is a kind of "factory" / constructor for contained ISignalTriggering.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        public IISignalTriggering CreateISignalTriggering(String shortName, String desc, IISignalGroup iSignalGroup) // DRIVE6.0 -- Nov2010
        {
            // .. check if ShortName already exists
            ISignalTriggering obj;
            // Shares the map with the IISignal overload above, so names clash across both kinds.
            if (allISignalTriggerings.TryGetValue(shortName, out obj))
            {
                return null;
            }

            // .. create new object and register it
            obj = new ISignalTriggering(this, Package, shortName, desc, iSignalGroup);
            allISignalTriggerings.Add(shortName, obj);
            return obj;
        }

        /// <summary>
        /// Return 'null' if the shortName didn't exist.
        /// </summary>
        public IISignalTriggering GetISignalTriggering(String shortName)
        {
            ISignalTriggering obj;
            allISignalTriggerings.TryGetValue(shortName, out obj);
            return obj;
        }

        public List<IISignalTriggering> ISignalTriggerings
        {
            get
            {
                // turn sorted dictionary into an unsorted list
                List<IISignalTriggering> iSignalTriggerings = new List<IISignalTriggering>();

                // The list follows the ShortName order of the dictionary and holds triggerings of
                // signals and of signal groups alike.
                foreach (KeyValuePair<string, ISignalTriggering> entry in allISignalTriggerings)
                {
                    iSignalTriggerings.Add(entry.Value);
                }
                return iSignalTriggerings;
            }
        }
    }
}
