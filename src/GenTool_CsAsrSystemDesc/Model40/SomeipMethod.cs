/*
 * Deploys a client-server operation as a method with an optional method ID and transport protocol,
 * added on top of the parent and operation links that ServiceMethodDeployment holds.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// SomeipMethod for a ServiceInterface
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal class SomeipMethod : ServiceMethodDeployment, ISomeipMethod
    {
        /// <summary>
        /// Both are null when not passed and cannot change after construction. No range check is
        /// made on the method ID.
        /// </summary>
        private readonly Int64? methodId = null;
        private readonly TransportLayerProtocol? transportProtocol = null;

        public SomeipMethod(Identifiable parent, String package, String shortName, String desc, IClientServerOperation method, Int64? methodId, TransportLayerProtocol? transportProtocol)
            : base(parent, package, shortName, desc, method)
        {
            this.methodId = methodId;
            this.transportProtocol = transportProtocol;
        }

        public Int64? MethodId
        {
            get
            {
                return this.methodId;
            }
        }
        
        public TransportLayerProtocol? TransportProtocol
        {
                get
                {
                    return this.transportProtocol;
                }
        }
    }
}
