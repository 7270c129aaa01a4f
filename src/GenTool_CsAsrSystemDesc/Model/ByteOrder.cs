/*
 * Byte order; MostSignificantByteLast has underlying value 0 and MostSignificantByteFirst has 1.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum ByteOrder
	{
		MostSignificantByteLast,
		MostSignificantByteFirst,
	}
}
