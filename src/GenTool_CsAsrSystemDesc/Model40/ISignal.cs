/*
 * Models a signal with a short-name suffix, a data type policy, an optional signed or unsigned
 * initial value, a length, a link to a system signal and, when needed, network representation
 * properties. ECU tracking goes to an Extractable built from the base type, computation method,
 * unit and system signal. The signal also holds a routing signature and records the communication
 * connectors that receive it.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class ISignal : Identifiable, IISignal
    {
        private readonly Extractable extractable;

        private readonly string suffix;

        private readonly DataTypePolicy dataTypePolicy;

        private readonly double? initValue = null;
        /// <summary>
        /// Unsigned counterpart of initValue; both initial values are stored as given and either
        /// may be null.
        /// </summary>
        private readonly ulong? uinitValue = null;

        private readonly long length;

        private readonly SwDataDefProps networkRepresentationProps;

        private readonly ISystemSignal systemSignal;

        /// <summary>
        /// Empty string rather than null until set.
        /// </summary>
        private string routingSignature = "";
        /// <summary>
        /// A plain list, so the same connector can be added more than once;
        /// ContainsRxCommunicationConnector only reports presence.
        /// </summary>
        private readonly List<ICommunicationConnector> allRxCommunicationConnectors = new List<ICommunicationConnector>();

        public ISignal(string package, string shortName, string suffix, string desc, DataTypePolicy dataTypePolicy,
            double? initValue, ulong? uinitValue, long length, ISwBaseType baseType, ICompuMethod compuMethod,
            double? invalidValue, IUnit unit, ISystemSignal systemSignal)
            : base(package, shortName, desc)
        {
            extractable = new Extractable(baseType, compuMethod, unit, systemSignal);
            this.suffix = suffix;

            this.dataTypePolicy = dataTypePolicy;

            this.initValue = initValue;
            this.uinitValue = uinitValue;

            this.length = length;

            this.systemSignal = systemSignal;

            // Network representation props are built only when at least one of base type,
            // computation method, invalid value or unit is given; otherwise
            // NetworkRepresentationProps stays null. For example, a signal with only a unit gets
            // props whose variant has a null base type and computation method, a null third
            // argument and a null invalid value.
            if ((baseType != null) || (compuMethod != null) || invalidValue.HasValue || (unit != null))
            {
                networkRepresentationProps = new SwDataDefProps();
                networkRepresentationProps.CreateSwDataDefPropsVariant(baseType, compuMethod, null, invalidValue, unit);
            }
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return extractable.RegisteredEcus;
            }
        }

        public string Suffix
        {
            get
            {
                return suffix;
            }
        }

        /// <summary>
        /// Plain concatenation: short name "Speed" with suffix "_Rx" gives "Speed_Rx", and a null
        /// suffix yields just the short name.
        /// </summary>
        public string ShortNameSuffix
        {
            get
            {
                return ShortName + suffix;
            }
        }

        public DataTypePolicy DataTypePolicy
        {
            get
            {
                return dataTypePolicy;
            }
        }

        public double? InitValue
        {
            get
            {
                return initValue;
            }
        }

        public ulong? UInitValue
        {
            get
            {
                return uinitValue;
            }
        }

        public long Length
        {
            get
            {
                return length;
            }
        }

        public ISwDataDefProps NetworkRepresentationProps
        {
            get
            {
                return networkRepresentationProps;
            }
        }

        public ISystemSignal SystemSignal
        {
            get
            {
                return systemSignal;
            }
        }

        #region ISignal members

        public string RoutingSignature
        {
            get
            {
                return routingSignature;
            }
            set
            {
                routingSignature = value;
            }
        }

        /// <summary>
        /// A null connector is ignored; duplicates are kept.
        /// </summary>
        public void AddRxCommunicationConnector(ICommunicationConnector connector)
        {
            if (connector == null)
            {
                return;
            }
            allRxCommunicationConnectors.Add(connector);
        }

        /// <summary>
        /// Uses List.Contains, which compares with the connector's Equals; a null connector always
        /// gives false.
        /// </summary>
        public bool ContainsRxCommunicationConnector(ICommunicationConnector connector)
        {
            if (connector == null)
            {
                return false;
            }
            return allRxCommunicationConnectors.Contains(connector);
        }
        #endregion
    }
}
