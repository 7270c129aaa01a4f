/*
 * Adds to Referrable an optional category and two language-keyed text maps, long name and
 * description, each created lazily. A map stays null until the first Add or Set call for it.
 * HasLongName and HasDesc therefore report whether the map exists, not whether it holds entries.
 * Entries are kept sorted by language key, and the first value added for a language is kept.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    abstract class Identifiable : Referrable, IIdentifiable
    {
        private string category;
        private SortedDictionary<string, string> longName;
        private SortedDictionary<string, string> desc;

        protected Identifiable(string package, string shortName, string desc)
            : base(package, shortName)
        {
            // Only a non-blank description is stored, under an empty language key, so an
            // all-whitespace desc leaves Desc null. A null desc throws here, because Trim is
            // called on it.
            if (desc.Trim() != "")
            {
                AddDesc("", desc);
            }
        }
        public string Category
        {
            get
            {
                return this.category;
            }
            set
            {
                this.category = value;
            }
        }

        /// <summary>
        /// The first call only creates the map and then falls through to Add. Later calls ignore a
        /// language that is already present instead of overwriting it or throwing. A null lang
        /// makes SortedDictionary.Add throw.
        /// </summary>
        public void AddLongName(string lang, string value)
        {
            if (this.longName == null)
            {
                this.longName = new SortedDictionary<string, string>();
            }
            else if (this.longName.ContainsKey(lang))
            {
                return;
            }
            this.longName.Add(lang, value);
        }

        /// <summary>
        /// Creates an empty map so that HasLongName becomes true with no entries; an existing map
        /// is left untouched.
        /// </summary>
        public void SetLongName()
        {
            if (this.longName == null)
            {
                this.longName = new SortedDictionary<string, string>();
            }
        }

        public bool HasLongName
        {
            get
            {
                return (this.longName != null);
            }
        }

        /// <summary>
        /// Returns the live map, so changes made through it affect this object; it is null before
        /// any AddLongName or SetLongName call.
        /// </summary>
        public SortedDictionary<string, string> LongName
        {
            get
            {
                return this.longName;
            }
        }

        /// <summary>
        /// Follows the same rules as AddLongName: a lazy map, first value wins, and a null lang
        /// throws.
        /// </summary>
        public void AddDesc(string lang, string value)
        {
            if (this.desc == null)
            {
                this.desc = new SortedDictionary<string, string>();
            }
            else if (this.desc.ContainsKey(lang))
            {
                return;
            }
            this.desc.Add(lang, value);
        }

        public void SetDesc()
        {
            if (this.desc == null)
            {
                this.desc = new SortedDictionary<string, string>();
            }
        }

        public bool HasDesc
        {
            get
            {
                return (this.desc != null);
            }
        }
        public SortedDictionary<string, string> Desc
        {
            get
            {
                return this.desc;
            }
        }
    }
}
