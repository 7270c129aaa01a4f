/*
 * A value specification holding one read-only boolean.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IBooleanLiteral : IValueSpecification, IIdentifiable, IExtractable
	{
		bool Value
		{
			get;
		}
    }
}
