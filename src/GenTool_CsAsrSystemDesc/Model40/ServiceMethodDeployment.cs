/*
 * Base for service method deployments, linking a client-server operation to its parent. Both are
 * set once in the protected constructor, so outside code gets instances only through subclasses
 * such as SomeipMethod.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Abstract SomeipMethod superclass.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal class ServiceMethodDeployment : Identifiable, IServiceMethodDeployment
    {
        /// <summary>
        /// Any Identifiable can be the parent, unlike ServiceFieldDeployment, which requires a
        /// service interface deployment.
        /// </summary>
        private readonly Identifiable parent;
        private readonly IClientServerOperation method;

        protected ServiceMethodDeployment(Identifiable parent, String package, String shortName, String desc, IClientServerOperation method)
            : base(package, shortName, desc)
        {
            this.parent = parent;
            this.method = method;
        }

        public IIdentifiable Parent
        {
            get
            {
                return this.parent;
            }
        }

        public IClientServerOperation Method
        {
            get
            {
                return this.method;
            }
        }

    }
}
