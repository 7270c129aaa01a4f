namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Data Types > CharType
	/// </summary>
	public interface ICharType : IPrimitiveType, IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Data Types > CharType > Attributes > invalidValue
		/// </summary>
		char? InvalidValue { get; }
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Data Types > CharType > Attributes > encoding
		/// </summary>
		CharacterEncoding Encoding { get; }
	}
}
