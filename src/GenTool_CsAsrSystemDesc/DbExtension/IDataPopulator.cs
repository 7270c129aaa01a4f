/*
 * Receives an attribute name, its value and an element value through write-only properties.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal interface IDataPopulator
	{
		string Attribute
		{
			set;
		}

		string AttributeValue
		{
			set;
		}

		string ElementValue
		{
			set;
		}
	}
}
