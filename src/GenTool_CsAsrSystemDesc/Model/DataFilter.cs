/*
 * Empty base class with no state; MaskedNewDiffersMaskedOld derives from it.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	internal class DataFilter : IDataFilter
	{
		public DataFilter()
		{
		}
	}
}
