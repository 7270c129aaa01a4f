/*
 * Holds the loaded system description and its indexes in one process-wide instance. Load parses a
 * file into an element tree plus document-level items. Scan builds the path, reference, type,
 * ambiguous and unresolved indexes from that tree, and Clear empties everything. Load must come
 * before Scan. Only Clear removes entries, so it is needed before loading another file or scanning
 * again. Module.GetSystemManager is the public way to reach the instance.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Monitor system.
    /// </summary>
    public interface ISystemManager
    {
        #region Methods

        /// <summary>
        /// Returns false when parsing raises an XmlException.
        /// </summary>
        Boolean Load(String sourceFile);

        /// <summary>
        /// Needs a loaded root with children; otherwise it returns without indexing anything.
        /// </summary>
        void Scan();

        void Clear();

        #endregion Methods

        #region Properties

        IXmlElement RootXmlElement
        {
            get;
            set;
        }

        void SetAttribute(String attribute, String value);

        Dictionary<String, String> Attributes
        {
            get;
        }

        IXmlElement CreateXmlElement(String type);

        IXmlComment CreateXmlComment(String value);

        IXmlProcessingInstruction CreateXmlProcessingInstruction(String value);

        List<IXmlItem> XmlItems
        {
            get;
        }

        /// <summary>
        /// Paths are slash-joined short names from the root, such as /A/B, and several elements may
        /// share one path.
        /// </summary>
        void AddReferrable(String path, IXmlElement referrable);

        /// <summary>
        /// Also makes sure the path exists among the referrables, possibly with no element, which
        /// is how Scan later detects unresolved references.
        /// </summary>
        void AddReference(String path, IXmlElement reference);

        Dictionary<String, List<IXmlElement>> Referrables
        {
            get;
        }

        Dictionary<String, List<IXmlElement>> References
        {
            get;
        }

        void AddType(String type, IXmlElement referrable);

        Dictionary<String, List<IXmlElement>> Types
        {
            get;
        }

        void AddAmbiguousRef(String path);

        List<String> AmbiguousRefs
        {
            get;
        }

        void AddUnresolvedRef(String path);

        List<String> UnresolvedRefs
        {
            get;
        }

        #endregion Properties
    }

    internal sealed class SystemManager : ISystemManager
    {
        #region Private Fields

        private IXmlElement rootXmlElement;
        /// <summary>
        /// Attributes from the XML declaration; for each name the first value wins.
        /// </summary>
        private readonly Dictionary<String, String> allAttributes = new Dictionary<String, String>(1);
        /// <summary>
        /// Document-level items in read order: every top-level element, comment and processing
        /// instruction. The root element is stored here as well.
        /// </summary>
        private readonly List<IXmlItem> allXmlItems = new List<IXmlItem>(1);
        /// <summary>
        /// Maps a path to the elements declared there; an empty list marks a path that is
        /// referenced but never declared.
        /// </summary>
        private readonly Dictionary<String, List<IXmlElement>> allReferrables = new Dictionary<String, List<IXmlElement>>(1024);
        /// <summary>
        /// Maps a referenced path to the elements whose text names it.
        /// </summary>
        private readonly Dictionary<String, List<IXmlElement>> allReferences = new Dictionary<string, List<IXmlElement>>(1024);
        /// <summary>
        /// Maps an element's tag name, such as UNIT, to the elements with that tag that have a
        /// path; only Scan fills it.
        /// </summary>
        private readonly Dictionary<string, List<IXmlElement>> allTypes = new Dictionary<string, List<IXmlElement>>(64);
        /// <summary>
        /// Filled by Scan and sorted when Scan finishes.
        /// </summary>
        private readonly List<string> allAmbiguousRefs = new List<string>(8);
        /// <summary>
        /// Filled by Scan with paths that have no declaring element, and sorted when Scan finishes.
        /// </summary>
        private readonly List<string> allUnresolvedRefs = new List<string>(8);
        private static readonly SystemManager instance = new SystemManager();

        #endregion

        #region Private Constructors

        private SystemManager()
        {
        }
        #endregion

		#region Implementation of ISystemManager

        public Boolean Load(String sourceFile)
        {
            return AutosarImportCommand.Instance.Execute(sourceFile, this);
        }

        public void Scan()
        {
            AutosarAnalyseCommand.Instance.Execute(this);
        }

        /// <summary>
        /// Returns to the state before any Load, so the next Load and Scan start fresh; the single
        /// instance itself remains.
        /// </summary>
        public void Clear()
        {
            this.rootXmlElement = null;
            this.allAttributes.Clear();
            this.allXmlItems.Clear();
            this.allReferrables.Clear();
            this.allReferences.Clear();
            this.allTypes.Clear();
            this.allAmbiguousRefs.Clear();
            this.allUnresolvedRefs.Clear();
        }

        public IXmlElement RootXmlElement
        {
            get
            {
                return this.rootXmlElement;
            }

            set
            {
                this.rootXmlElement = value;
            }
        }

        /// <summary>
        /// A repeated attribute name keeps its first value, so Dictionary.Add never meets a
        /// duplicate key.
        /// </summary>
        public void SetAttribute(String attribute, String value)
        {
            if (this.allAttributes.ContainsKey(attribute))
            {
                return;
            }

            this.allAttributes.Add(attribute, value);
        }

        public Dictionary<String, String> Attributes
        {
            get
            {
                return this.allAttributes;
            }
        }

        /// <summary>
        /// Creates an element with no parent; AutosarPopulator decides whether it becomes the root.
        /// Reading the last list entry returns the element that was just added.
        /// </summary>
        public IXmlElement CreateXmlElement(string type)
        {
            this.allXmlItems.Add(new XmlElement(null, type));

            return (XmlElement)this.allXmlItems[this.allXmlItems.Count - 1];
        }

        public IXmlComment CreateXmlComment(String value)
        {
            this.allXmlItems.Add(new XmlComment(value));

            return (XmlComment)this.allXmlItems[this.allXmlItems.Count - 1];
        }

        public IXmlProcessingInstruction CreateXmlProcessingInstruction(String value)
        {
            this.allXmlItems.Add(new XmlProcessingInstruction(value));

            return (XmlProcessingInstruction)this.allXmlItems[this.allXmlItems.Count - 1];
        }

        public List<IXmlItem> XmlItems
        {
            get
            {
                return this.allXmlItems;
            }
        }

        /// <summary>
        /// A path seen again adds another element to the same list, and Scan later reports it as
        /// ambiguous.
        /// </summary>
        public void AddReferrable(String path, IXmlElement referrable)
        {
            if (!this.allReferrables.ContainsKey(path))
            {
                this.allReferrables.Add(path, new List<IXmlElement>(1));
            }

            this.allReferrables[path].Add(referrable);
        }

        /// <summary>
        /// Example: a reference whose text is /A/X, where no element has that path, leaves /A/X
        /// with zero referrables, so Scan lists it as unresolved. Creating the referrable entry
        /// here gives Scan a path to check even when nothing declares it.
        /// </summary>
        public void AddReference(String path, IXmlElement reference)
        {
            if (!this.allReferrables.ContainsKey(path))
            {
                this.allReferrables.Add(path, new List<IXmlElement>(1));
            }

            if (!this.allReferences.ContainsKey(path))
            {
                this.allReferences.Add(path, new List<IXmlElement>(2));
            }

            this.allReferences[path].Add(reference);
        }

        public Dictionary<String, List<IXmlElement>> Referrables
        {
            get
            {
                return this.allReferrables;
            }
        }

        public Dictionary<String, List<IXmlElement>> References
        {
            get
            {
                return this.allReferences;
            }
        }

        /// <summary>
        /// Each list starts with room for 16 elements, and every key holds at least one element.
        /// </summary>
        public void AddType(String type, IXmlElement referrable)
        {
            if (!this.allTypes.ContainsKey(type))
            {
                this.allTypes.Add(type, new List<IXmlElement>(16));
            }

            this.allTypes[type].Add(referrable);
        }

        public Dictionary<String, List<IXmlElement>> Types
        {
            get
            {
                return this.allTypes;
            }
        }

        /// <summary>
        /// Duplicates are not checked here; a single Scan adds each path at most once.
        /// </summary>
        public void AddAmbiguousRef(String path)
        {
            this.allAmbiguousRefs.Add(path);
        }

        public List<String> AmbiguousRefs
        {
            get
            {
                return this.allAmbiguousRefs;
            }
        }

        public void AddUnresolvedRef(String path)
        {
            this.allUnresolvedRefs.Add(path);
        }

        public List<String> UnresolvedRefs
        {
            get
            {
                return this.allUnresolvedRefs;
            }
        }

		#endregion Implementation of ISystemManager

        #region Singleton

        /// <summary>
        /// Singleton
        /// </summary>
        public static SystemManager Instance
        {
            get
            {
                return SystemManager.instance;
            }
        }

		#endregion Singleton
    }

    /// <summary>
    /// Public entry point that hands out the single SystemManager through the ISystemManager
    /// interface.
    /// </summary>
    public static class Module
    {
        #region Public Methods

        public static ISystemManager GetSystemManager()
        {
            return SystemManager.Instance;
        }
		#endregion
    }
}
