/*
 * Keyed store of IIdentifiable values with lookup, key check and add, but no removal.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal interface ISortedIdentifiables
	{
		IIdentifiable this[string key]
		{
			get;
		}

		bool ContainsKey(string key);

		void Add(string key, IIdentifiable value);
	}
}
