/*
 * Collects variant-conditional software data definitions. Each CreateSwDataDefPropsVariant call
 * builds a new conditional entry from the given base type, computation method, constraint, invalid
 * value and unit, and appends it. Entries are kept in a plain list in creation order, with no
 * duplicate check.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>A variant-conditional set of software data definitions.
	/// It defines the attribute(s) of a variant-conditional physical data types of an application data type.</summary>
	internal class SwDataDefProps : ArObject, ISwDataDefProps
	{
		private readonly List<SwDataDefPropsConditional> allSwDataDefPropsVariants = new List<SwDataDefPropsConditional>();

		public SwDataDefProps() 
		{}

		public ISwDataDefPropsConditional CreateSwDataDefPropsVariant(
					ISwBaseType baseType,
		            ICompuMethod compuMethod,
		            IDataConstr dataConstr,
		            double? invalidValue,
		            IUnit unit)
		{
			var swDefPropsVariant = new SwDataDefPropsConditional(baseType, compuMethod, 
			                                                      dataConstr,
			                                                      invalidValue, 
			                                                      unit);
			// Identical arguments still add a second entry, because nothing is looked up or
			// replaced.
			allSwDataDefPropsVariants.Add(swDefPropsVariant);
			return swDefPropsVariant;
		}
		
		public List<ISwDataDefPropsConditional> SwDataDefPropsVariants
		{
			get 
			{
				// A new list is built on each read, in creation order.
				var list = new List<ISwDataDefPropsConditional>();
				foreach(var item in allSwDataDefPropsVariants)
					list.Add(item);
				return list;
			}
		}
#pragma warning restore 1591
	}
}
