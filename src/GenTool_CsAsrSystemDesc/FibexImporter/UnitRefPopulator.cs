/*
 * Sets the unit of a compu method from the ID_REF attribute, looked up through SystemManager.
 * Other attributes go to the base setter.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class UnitRefPopulator : PropertyPopulator
    {
        private readonly ICompuMethod currentCompuMethod;
        private readonly SystemManager systemManager;

        public UnitRefPopulator(ICompuMethod currentCompuMethod, SystemManager systemManager)
        {
            this.currentCompuMethod = currentCompuMethod;
            this.systemManager = systemManager;
        }

        public override String AttributeValue
        {
            set
            {
                if (this.attribute == ID_REF)
                {
                    // The lookup result is assigned as is and replaces any unit set before.
                    this.currentCompuMethod.Unit = systemManager.GetUnit(value);
                }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }
    }
}
