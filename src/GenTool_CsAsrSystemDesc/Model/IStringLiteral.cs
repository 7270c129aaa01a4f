/*
 * A constant whose value is a string.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IStringLiteral : IValueSpecification, IIdentifiable, IExtractable
	{
		string Value { get; }
	}
}
