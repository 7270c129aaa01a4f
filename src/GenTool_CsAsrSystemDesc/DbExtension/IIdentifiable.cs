/*
 * Gives an element a settable short name and a read-only reference to another IIdentifiable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IIdentifiable
	{
		string ShortName
		{
			get;
			set;
		}

		IIdentifiable OriginalIdentifiable
		{
			get;
		}
	}
}
