/*
 * Byte order of packed data: little-endian, big-endian or opaque.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum ByteOrder
	{
		MostSignificantByteLast,
		MostSignificantByteFirst,
		Opaque,
	}
}
