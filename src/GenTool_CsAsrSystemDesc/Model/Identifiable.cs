/*
 * Base class for model elements, holding a package, a short name and optional per-language long
 * names and descriptions. Both maps are created lazily, so HasLongName and HasDesc report whether
 * a map exists, not whether it has entries; SetLongName and SetDesc create an empty map to make
 * that true. Adding a language that is already present keeps the first value. The makeKey helpers
 * join names with "/" to form hierarchical keys.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    abstract class Identifiable : IIdentifiable
    {
        private readonly string package, shortName;
        private SortedDictionary<string, string> longName;
        private SortedDictionary<string, string> desc;

        protected Identifiable(string package, string shortName, string desc)
        {
            this.package = package;
            this.shortName = shortName;
            // A blank or whitespace-only description is dropped; any other is stored under the
            // empty language key. desc must not be null, because Trim is called on it.
            if (desc.Trim() != "")
            {
                AddDesc("", desc);
            }
        }

        #region IIdentifiable Member
        public string Package
        {
            get { return package; }
        }

        public string ShortName
        {
            get { return shortName; }
        }

        /// <summary>
        /// The map is created on the first call, and SortedDictionary keeps entries ordered by
        /// language key.
        /// </summary>
        public void AddLongName(string lang, string value)
        {
            if (longName == null)
            {
                longName = new SortedDictionary<string, string>();
            }
            else if (longName.ContainsKey(lang))
            {
                return;
            }
            longName.Add(lang, value);
        }

        public void SetLongName()
        {
            if (longName == null)
            {
                longName = new SortedDictionary<string, string>();
            }
        }

        public bool HasLongName
        {
            get { return longName != null; }
        }

        /// <summary>
        /// Returns the internal map itself rather than a copy, or null while no long name was added
        /// or set.
        /// </summary>
        public SortedDictionary<string, string> LongName
        {
            get { return longName; }
        }

        public void AddDesc(string lang, string value)
        {
            if (desc == null)
            {
                desc = new SortedDictionary<string, string>();
            }
            else if (desc.ContainsKey(lang))
            {
                return;
            }
            desc.Add(lang, value);
        }

        public void SetDesc()
        {
            if (desc == null)
            {
                desc = new SortedDictionary<string, string>();
            }
        }

        public bool HasDesc
        {
            get { return desc != null; }
        }

        /// <summary>
        /// Returns the internal map itself rather than a copy, or null while no description was
        /// added or set.
        /// </summary>
        public SortedDictionary<string, string> Desc
        {
            get { return desc; }
        }
        #endregion

        protected static string makeKey(string shortName)
        {
            return shortName;
        }
        protected static string makeKey(string parentName, string shortName)
        {
            // For example, makeKey("Pkg", "Sig") gives "Pkg/Sig", and the three-part overload
            // gives "A/Pkg/Sig".
            return parentName + "/" + shortName;
        }
        protected static string makeKey(string parentParentName, string parentName, string shortName)
        {
            return parentParentName + "/" + parentName + "/" + shortName;
        }
    }
}
