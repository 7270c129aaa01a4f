using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > Traceable elements have a ShortName and optionally descriptions (LongName and/or Desc)
	/// </summary>
	public interface IIdentifiable
	{
		string Package { get; }
		string ShortName { get; }
		/// <summary>
		/// Long names are kept per language in a SortedDictionary, so they enumerate in sorted key
		/// order.
		/// </summary>
		void AddLongName(string lang, string value);
		void SetLongName();
		bool HasLongName { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > Traceable elements have LongName
		/// </summary>
		SortedDictionary<string, string> LongName { get; }
		/// <summary>
		/// Descriptions are likewise kept per language in a SortedDictionary keyed by language.
		/// </summary>
		void AddDesc(string lang, string value);
		void SetDesc();
		bool HasDesc { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > Traceable elements have optionally Desc
		/// </summary>
		SortedDictionary<string, string> Desc { get; }
	}
}
