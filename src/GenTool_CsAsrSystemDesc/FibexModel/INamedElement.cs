/*
 * Adds naming to IElement: a settable short name, and per-language long names and descriptions.
 * Each is built one language at a time by an Add method and exposed as a read-only sorted map with
 * a Has flag.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface INamedElement : IElement
	{
		string ShortName
		{
			get;
			set;
		}

		/// <summary>
		/// Adds one language entry; SetLongName takes no arguments and works from the element's own
		/// state.
		/// </summary>
		void AddLongName(string lang, string value);

		void SetLongName();

		bool HasLongName
		{
			get;
		}
		
		/// <summary>
		/// Getter only: the map cannot be replaced, and its entries stay ordered by language key.
		/// </summary>
		SortedDictionary<string, string> LongName
		{
			get;
		}

		void AddDesc(string lang, string value);

		void SetDesc();

		bool HasDesc
		{
			get;
		}
		
		SortedDictionary<string, string> Desc
		{
			get;
		}

	}
}
