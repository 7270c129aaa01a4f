/*
 * Pairs an optional main-function cycle time with an ECU instance, both fixed at construction. It
 * also records which ECUs it has been registered with through a private Extractable helper, which
 * is the only state that changes afterwards.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    class CanTpEcu : ArObject, ICanTpEcu
    {
        private readonly Extractable extractable;

        /// <summary>
        /// Null means no cycle time was supplied; the property passes the null through unchanged.
        /// </summary>
        private readonly Double? cycleTimeMainFunction = null;
        private readonly IEcuInstance ecuInstance;

        public CanTpEcu(
            Double? cycleTimeMainFunction,
            IEcuInstance ecuInstance)
        {
            // Built with an empty child array, unlike LinTpNode, which passes its address object
            // as a child.
            this.extractable = new Extractable(new IExtractable[] { });
            this.cycleTimeMainFunction = cycleTimeMainFunction;
            this.ecuInstance = ecuInstance;
        }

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

        public Double? CycleTimeMainFunction
        {
            get { return this.cycleTimeMainFunction; }
        }

        public IEcuInstance EcuInstance
        {
            get { return this.ecuInstance; }
        }
    }
}
