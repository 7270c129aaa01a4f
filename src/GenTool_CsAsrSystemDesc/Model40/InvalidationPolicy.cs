/*
 * Pairs one variable data element with its invalid-value handling; both are set once in the
 * constructor and exposed read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	internal class InvalidationPolicy : ArObject, IInvalidationPolicy
	{
		private readonly IVariableDataPrototype  dataElement;
		private readonly HandleInvalid  handleInvalid;
		

		public InvalidationPolicy(IVariableDataPrototype  dataElement,
			HandleInvalid  handleInvalid)
		{
		this.dataElement = dataElement;
		this.handleInvalid = handleInvalid;

        }

        public IVariableDataPrototype DataElement => dataElement;

        public HandleInvalid HandleInvalid => handleInvalid;
    }
}
