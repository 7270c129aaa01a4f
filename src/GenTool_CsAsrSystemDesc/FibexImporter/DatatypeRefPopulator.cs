/*
 * Resolves a datatype reference for whichever owner it was built for: a member, parameter type,
 * input parameter, return parameter or field. Each constructor stores only its own owner and
 * leaves the other four null. As a result, the ID-REF handler writes the datatype looked up
 * through the system manager to exactly one of them. Other attributes go to the base class.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using GenTool_CsAsrSystemDesc.FibexModel;

    internal class DatatypeRefPopulator : PropertyPopulator
    {
        private readonly IMember currentMember;
        private readonly IParameterType currentParameterType;
        private readonly IInputParameter currentInputParameter;
        private readonly IReturnParameter currentReturnParameter;
        private readonly IField currentField;
        private readonly SystemManager systemManager;

        /// <summary>
        /// Each constructor sets one owner plus the system manager used to resolve the reference.
        /// </summary>
        public DatatypeRefPopulator(IMember currentMember, SystemManager systemManager)
        {
            this.currentMember = currentMember;
            this.systemManager = systemManager;
        }

        public DatatypeRefPopulator(IParameterType currentParameterType, SystemManager systemManager)
        {
            this.currentParameterType = currentParameterType;
            this.systemManager = systemManager;
        }

        public DatatypeRefPopulator(IInputParameter currentInputParameter, SystemManager systemManager)
        {
            this.currentInputParameter = currentInputParameter;
            this.systemManager = systemManager;
        }

        public DatatypeRefPopulator(IReturnParameter currentReturnParameter, SystemManager systemManager)
        {
            this.currentReturnParameter = currentReturnParameter;
            this.systemManager = systemManager;
        }

        public DatatypeRefPopulator(IField currentField, SystemManager systemManager)
        {
            this.currentField = currentField;
            this.systemManager = systemManager;
        }

        public override string AttributeValue
        {
            set
            {
                // Only the ID-REF attribute is handled here; it is consumed and never forwarded.
                if (attribute == ID_REF)
                {
                    // The checks are independent rather than chained with else-if, but only one
                    // owner field is set per instance, so one lookup and one assignment take
                    // place.
                    if (this.currentMember != null)
                    {
                        this.currentMember.Datatype = this.systemManager.GetDatatype(value);
                    }

                    if (this.currentParameterType != null)
                    {
                        this.currentParameterType.Datatype = this.systemManager.GetDatatype(value);
                    }

                    if (this.currentInputParameter != null)
                    {
                        this.currentInputParameter.Datatype = this.systemManager.GetDatatype(value);
                    }

                    if (this.currentReturnParameter != null)
                    {
                        this.currentReturnParameter.Datatype = this.systemManager.GetDatatype(value);
                    }

                    if (this.currentField != null)
                    {
                        this.currentField.Datatype = this.systemManager.GetDatatype(value);
                    }
    
                    return;
                }
                
                // Every attribute other than ID-REF is left to the base class.
                base.AttributeValue = value;
            }
        }
    }
}
