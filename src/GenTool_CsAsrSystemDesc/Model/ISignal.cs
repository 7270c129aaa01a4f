/*
 * Describes a signal tied to one system signal, with a name suffix, a proxy flag, an optional
 * start position and a routing signature that callers may set after construction. ECU registration
 * goes through an Extractable seeded with the system signal.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    class ISignal : Identifiable, IISignal
    {
        private readonly Extractable extractable;

        private readonly string suffix;
        private readonly IAbstractSignal systemSignal;
        private bool isProxySignal = false;
        private long? startPosition = null;
        /// <summary>
        /// Starts as an empty string, not null, so it can be read without a null check before any
        /// signature is assigned.
        /// </summary>
        private string routingSignature = "";

        public ISignal(string package, string shortName, string suffix, string desc, IAbstractSignal systemSignal)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable(systemSignal);
            this.suffix = suffix;
            this.systemSignal = systemSignal;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get { return extractable.RegisteredEcus; }
        }

        public string Suffix { get { return suffix; } }
        /// <summary>
        /// Example: short name "Speed" with suffix "_Tx" yields "Speed_Tx".
        /// </summary>
        public string ShortNameSuffix { get { return ShortName + suffix; } }
        public IAbstractSignal SystemSignal { get { return systemSignal; } }
        public bool IsProxySignal { get { return this.isProxySignal; } set { this.isProxySignal = value; } }
        public long? StartPosition { get { return startPosition; } set { startPosition = value; } }
        public string RoutingSignature { get { return routingSignature; } set { this.routingSignature = value; } }
    }
}
