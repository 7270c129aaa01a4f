/*
 * SOME/IP transformation settings owned by a props set: an optional alignment, a byte order and
 * the sizes of array length and union selector fields.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IApSomeipTransformationProps : IIdentifiable, IReferrable, IArObject
	{
		ITransformationPropsSet Parent { get; }
		Nullable<Int64> Alignment { get; set; }
		Nullable<ByteOrder> ByteOrder { get; set; }
		Nullable<Int64> SizeOfArrayLengthField { get; set; }
		Nullable<Int64> SizeOfUnionTypeSelectorField { get; set; }
	}
}
