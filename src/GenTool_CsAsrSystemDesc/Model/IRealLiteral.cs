/*
 * A constant whose value is a double-precision number.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IRealLiteral : IValueSpecification, IIdentifiable, IExtractable
	{
		double Value { get; }
	}
}
