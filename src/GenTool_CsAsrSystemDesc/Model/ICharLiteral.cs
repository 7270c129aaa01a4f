namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Data Types > CharLiteral
	/// </summary>
	public interface ICharLiteral : IValueSpecification, IIdentifiable, IExtractable
	{
		/// <summary>
		/// A C# char is a single UTF-16 code unit, so one literal cannot hold a character outside
		/// the basic plane.
		/// </summary>
		char Value { get; }
	}
}
