/*
 * A constant whose value is held as a string.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IOpaqueLiteral : IValueSpecification, IIdentifiable, IExtractable
	{
		string Value { get; }
	}
}
