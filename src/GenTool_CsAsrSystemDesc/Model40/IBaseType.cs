using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IBaseType : IIdentifiable, IReferrable, IArObject
	{
		/// <summary>
		/// Sizes are nullable, so null means the size is not given.
		/// </summary>
		Nullable<Int64> BaseTypeSize { get; }
		Nullable<Int64> MaxBaseTypeSize { get; }
		/// <summary>
		/// Does not exist in v4.2.2
		/// </summary>
		Nullable<BaseTypeEncoding> BaseTypeEncoding { get; }
		/// <summary>
		/// Name Faker to extract DataType for PrimitiveTypes. In Autosar spec is called NativeType.
		/// </summary>
		string NativeDeclaration { get; set; }
	}
}
