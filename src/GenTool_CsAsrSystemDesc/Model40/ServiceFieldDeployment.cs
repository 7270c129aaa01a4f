/*
 * Base for service field deployments, tying a field to its owning service interface deployment;
 * both links are fixed by the constructor.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Abstract ServiceField superclass.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal abstract class ServiceFieldDeployment : Identifiable, IServiceFieldDeployment
    {
        /// <summary>
        /// Stored as the concrete ServiceInterfaceDeployment, so only that class or its subclasses
        /// can be parents, but it is exposed through the interface.
        /// </summary>
        private readonly ServiceInterfaceDeployment parent;
        private readonly IField field;

        protected ServiceFieldDeployment(ServiceInterfaceDeployment parent, String package, String shortName, String desc, IField field)
            : base(package, shortName, desc)
        {
            this.parent = parent;
            this.field = field;
        }

        public IServiceInterfaceDeployment Parent
        {
            get
            {
                return this.parent;
            }
        }

        public IField Field
        {
            get
            {
                return this.field;
            }
        }
    }
}
