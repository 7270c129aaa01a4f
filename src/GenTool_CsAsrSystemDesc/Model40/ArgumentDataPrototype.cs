/*
 * Holds an argument data prototype: the base class gets the parent, package, name, description and
 * type, with its three other arguments passed as null, and the direction is stored here read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
   internal class ArgumentDataPrototype : AutosarDataPrototype, IArgumentDataPrototype
   {
	   private readonly ArgumentDirection direction;
	   

        public ArgumentDirection Direction => direction;

		public ArgumentDataPrototype(Identifiable parent,
			string  package,
			string  shortName,
			string  desc,
			IAutosarDataType  type,
			ArgumentDirection  direction)
			: base(parent,
				package, 
				shortName,
				desc,
				null,
				null,
				null,
				type)
		{
		this.direction = direction;

		}
	}
}
