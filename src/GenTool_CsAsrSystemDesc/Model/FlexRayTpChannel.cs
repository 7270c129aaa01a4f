/*
 * Models a FlexRay transport-protocol channel that belongs to a physical channel, holding its
 * timing and buffer parameters and owning a registry of connections. Parameters passed to the
 * constructor are read-only, while the Ar, As, buffer-request and FrIf limits and several timings
 * are set afterwards through properties. Two factory overloads build a string key for each new
 * connection, return null when that key already exists, and otherwise store the connection in a
 * sorted dictionary. Lookup by key and the list property read that same dictionary. ECU
 * registration is passed on to an Extractable built with no dependencies.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    class FlexRayTpChannel : IFlexRayTpChannel
    {
        /// <summary>
        /// Built with an empty dependency array in the constructor, unlike SystemSignal, which
        /// passes its data type and initial value.
        /// </summary>
        private readonly Extractable extractable;

        private readonly PhysicalChannel parent;
        private readonly string shortName;
        private readonly TpAckType? ackType;
        private readonly Boolean? extendedAddressing;
        private Int64? maxAr;
        private Int64? maxAs;
        private readonly Int64? maxBs;
        private Int64? maxBufferRequest;
        private Int64? maxFrIf;
        private readonly Int64? maxRetries;
        private readonly TpMaximumMessageLengthType? maximumMessageLength;
        private Double? minimumSeparationTime;
        private readonly Boolean? multicastSegmentation;
        private Double? timeBuffer;
        private readonly Double? timeCs;
        private Double? timeFrIf;
        private Double? timeoutAr;
        private Double? timeoutAs;
        private readonly Double? timeoutBs;
        private readonly Double? timeoutCr;
        private readonly Boolean? transmitCancellation;

        /// <summary>
        /// Keys are the strings built by the factory methods, and enumeration follows the default
        /// string comparer, not insertion order.
        /// </summary>
        private readonly SortedDictionary<string, FlexRayTpConnection> allFlexRayTpConnections = new SortedDictionary<string, FlexRayTpConnection>();

        /// <summary>
        /// maxAr, maxAs, maxBufferRequest, maxFrIf, timeBuffer, timeFrIf, timeoutAr and timeoutAs
        /// are not taken here, so they start as null until a setter assigns them;
        /// minimumSeparationTime is taken here and can also be changed later.
        /// </summary>
        public FlexRayTpChannel(
            PhysicalChannel parent,
            string shortName,
            TpAckType? ackType,
            Boolean? extendedAddressing,
            Int64? maxBs,
            Int64? maxRetries,
            TpMaximumMessageLengthType? maximumMessageLength,
            Double? minimumSeparationTime,
            Boolean? multicastSegmentation,
            Double? timeCs,
            Double? timeoutBs,
            Double? timeoutCr,
            Boolean? transmitCancellation)
        {
            this.extractable = new Extractable(new IExtractable[] { });
            this.parent = parent;
            this.shortName = shortName;
            this.ackType = ackType;
            this.extendedAddressing = extendedAddressing;
            this.maxBs = maxBs;
            this.maxRetries = maxRetries;
            this.maximumMessageLength = maximumMessageLength;
            this.minimumSeparationTime = minimumSeparationTime;
            this.multicastSegmentation = multicastSegmentation;
            this.timeCs = timeCs;
            this.timeoutBs = timeoutBs;
            this.timeoutCr = timeoutCr;
            this.transmitCancellation = transmitCancellation;
        }

        /// <summary>
        /// Forwards to the Extractable, whose list is what RegisteredEcus reports.
        /// </summary>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        /// <summary>
        /// Exposed as the IPhysicalChannel interface, although the field keeps the concrete
        /// PhysicalChannel type.
        /// </summary>
        public IPhysicalChannel Parent
        {
            get { return this.parent; }
        }

        public string ShortName
        {
            get { return this.shortName; }
        }

        public TpAckType? AckType
        {
            get { return this.ackType; }
        }

        public Boolean? ExtendedAddressing
        {
            get { return this.extendedAddressing; }
        }

        public Int64? MaxAr
        {
            get
            {
                return this.maxAr;
            }
            set
            {
                this.maxAr = value;
            }
        }

        public Int64? MaxAs
        {
            get
            {
                return this.maxAs;
            }
            set
            {
                this.maxAs = value;
            }
        }

        public Int64? MaxBs
        {
            get { return this.maxBs; }
        }

        public Int64? MaxBufferRequest
        {
            get
            {
                return this.maxBufferRequest;
            }
            set
            {
                this.maxBufferRequest = value;
            }
        }

        public Int64? MaxFrIf
        {
            get
            {
                return this.maxFrIf;
            }
            set
            {
                this.maxFrIf = value;
            }
        }

        public Int64? MaxRetries
        {
            get { return this.maxRetries; }
        }

        public TpMaximumMessageLengthType? MaximumMessageLength
        {
            get { return this.maximumMessageLength; }
        }

        public Double? MinimumSeparationTime
        {
            get
            {
                return this.minimumSeparationTime;
            }
            set
            {
                this.minimumSeparationTime = value;
            }
        }

        public Boolean? MulticastSegmentation
        {
            get { return this.multicastSegmentation; }
        }

        public Double? TimeBuffer
        {
            get
            {
                return this.timeBuffer;
            }
            set
            {
                this.timeBuffer = value;
            }
        }

        public Double? TimeCs
        {
            get { return this.timeCs; }
        }

        public Double? TimeFrIf
        {
            get
            {
                return this.timeFrIf;
            }
            set
            {
                this.timeFrIf = value;
            }
        }

        public Double? TimeoutAr
        {
            get
            {
                return this.timeoutAr;
            }
            set
            {
                this.timeoutAr = value;
            }
        }

        public Double? TimeoutAs
        {
            get
            {
                return this.timeoutAs;
            }
            set
            {
                this.timeoutAs = value;
            }
        }

        public Double? TimeoutBs
        {
            get { return this.timeoutBs; }
        }

        public Double? TimeoutCr
        {
            get { return this.timeoutCr; }
        }

        public Boolean? TransmitCancellation
        {
            get { return this.transmitCancellation; }
        }

        /// <summary>
        /// Builds an identity key from the addressing mode, the short names of the connectors'
        /// parents and the SDU short names, then creates and stores a connection only if that key
        /// is new.
        /// </summary>
        public IFlexRayTpConnection CreateFlexRayTpConnection(
            IIPdu directTpSdu,
            INPdu flowControlPdu,
            Boolean multicastAddressing,
            IIPdu reversedTpSdu,
            ICommunicationConnector source,
            ICommunicationConnector target)
        {
            // The key starts with F for multicast addressing or P otherwise; each non-null part
            // then appends a double underscore and its short name. Example: multicast false, a
            // source whose Parent.ShortName is A, a null target, a direct SDU named X and a null
            // reversed SDU give P__A__X.
            string key = multicastAddressing ? "F" : "P";
            // Null parts are skipped rather than written as empty, so a connection with only a
            // source on A and another with only a target on A both produce P__A, and the second
            // one is rejected.
            if (source != null)
            {
                key += "__";
                key += source.Parent.ShortName;
            }
            if (target != null)
            {
                key += "__";
                key += target.Parent.ShortName;
            }
            if (directTpSdu != null)
            {
                key += "__";
                key += directTpSdu.ShortName;
            }
            if (reversedTpSdu != null)
            {
                key += "__";
                key += reversedTpSdu.ShortName;
            }

            FlexRayTpConnection s0;
            // A duplicate key returns null rather than the existing connection, so callers must
            // check for null and fetch the existing one with GetFlexRayTpConnection if they need
            // it.
            if (this.allFlexRayTpConnections.TryGetValue(key, out s0))
            {
                return null;
            }
            // The new connection gets this channel as its owner, and the same key is used to
            // register it.
            s0 = new FlexRayTpConnection(this, directTpSdu, flowControlPdu, multicastAddressing, reversedTpSdu, source, target);
            this.allFlexRayTpConnections.Add(key, s0);
            return s0;
        }

        /// <summary>
        /// Variant identified by an explicit short name. When shortName is empty, the key falls
        /// back to the same F/P pattern, built from the TP node short names instead of the
        /// connectors' parents.
        /// </summary>
        public IFlexRayTpConnection CreateFlexRayTpConnection(
            string shortName,
            IIPdu directTpSdu,
            INPdu flowControlPdu,
            Boolean multicastAddressing,
            ITpAddress multicast,
            IIPdu reversedTpSdu,
            IFlexRayTpNode sourceTpNode,
            IFlexRayTpNode targetTpNode)
        {
            string key = shortName;
            // A null shortName is not equal to the empty string, so it stays the key, and the
            // TryGetValue call below then throws ArgumentNullException.
            if (key == "")
            {
                key = multicastAddressing ? "F" : "P";
                if (sourceTpNode != null)
                {
                    key += "__";
                    key += sourceTpNode.ShortName;
                }
                if (targetTpNode != null)
                {
                    key += "__";
                    key += targetTpNode.ShortName;
                }
                if (directTpSdu != null)
                {
                    key += "__";
                    key += directTpSdu.ShortName;
                }
                if (reversedTpSdu != null)
                {
                    key += "__";
                    key += reversedTpSdu.ShortName;
                }
            }

            FlexRayTpConnection s0;
            if (this.allFlexRayTpConnections.TryGetValue(key, out s0))
            {
                return null;
            }
            // The shortName argument is passed to the connection exactly as given, even when
            // empty, and not the generated key.
            s0 = new FlexRayTpConnection(this, shortName, directTpSdu, flowControlPdu, multicastAddressing, multicast, reversedTpSdu, sourceTpNode, targetTpNode);
            this.allFlexRayTpConnections.Add(key, s0);
            return s0;
        }

        /// <summary>
        /// Looks up by the stored key, which equals the connection's short name only for
        /// connections created with a non-empty shortName; generated keys such as P__A__X must be
        /// passed exactly as built.
        /// </summary>
        public IFlexRayTpConnection GetFlexRayTpConnection(string shortName)
        {
            FlexRayTpConnection obj;
            // When the key is missing, TryGetValue leaves obj null, so unknown names return null
            // without an exception.
            this.allFlexRayTpConnections.TryGetValue(shortName, out obj);
            return obj;
        }

        /// <summary>
        /// Builds a new list in key order on each access, so changes to the returned list do not
        /// affect the registry.
        /// </summary>
        public List<IFlexRayTpConnection> FlexRayTpConnections
        {
            get
            {
                List<IFlexRayTpConnection> l = new List<IFlexRayTpConnection>();
                foreach (KeyValuePair<string, FlexRayTpConnection> pair in this.allFlexRayTpConnections)
                {
                    l.Add(pair.Value);
                }
                return l;
            }
        }
    }
}
