/*
 * The basic node of the parsed tree and the base for Identifiable and Unit. The attribute and
 * child collections are created only when first needed, so a leaf holds neither, and HasAttributes
 * and HasXmlItems simply test whether they exist. Each Create method appends a new item to the
 * children in read order and returns it, and child elements get this element as their parent. The
 * populators fill in ShortName, Dest and Value as the parser reaches the matching parts.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;
    using System.Collections.Generic;

    internal class XmlElement : IXmlElement, IXmlItem
    {
        #region Private Fields

        /// <summary>
        /// Null for elements that the system manager creates at document level.
        /// </summary>
        private readonly XmlElement parent;
        /// <summary>
        /// The tag name as read, such as AR-PACKAGE; the analyse step groups elements by it.
        /// </summary>
        private readonly String type;
        private String value_;
        private String dest;
        /// <summary>
        /// Points at a SHORT-NAME child that is also in the child list; its Value supplies this
        /// element's path segment.
        /// </summary>
        private IXmlElement shortName;
        private Dictionary<String, String> allAttributes;
        private List<IXmlItem> allXmlItems;

        #endregion

        #region Public Constructors

        public XmlElement(XmlElement parent, String type)
        {
            this.parent = parent;
            this.type = type;
        }

        #endregion

        #region Implementation of IXmlElement

        public IXmlElement Parent
        {
            get
            {
                return this.parent;
            }
        }

        public String Type
        {
            get
            {
                return this.type;
            }
        }

        public String Value
        {
            get
            {
                return this.value_;
            }

            set
            {
                this.value_ = value;
            }
        }

        public String Dest
        {
            get
            {
                return this.dest;
            }

            set
            {
                this.dest = value;
            }
        }

        public IXmlElement ShortName
        {
            get
            {
                return this.shortName;
            }

            set
            {
                this.shortName = value;
            }
        }

        /// <summary>
        /// The first call creates the dictionary, and a repeated name keeps its first value.
        /// Example: a set to 1 and then to 2 leaves a equal to 1.
        /// </summary>
        public void SetAttribute(String attribute, String value)
        {
            if (this.allAttributes == null)
            {
                this.allAttributes = new Dictionary<String, String>(1);
            }
            else
            {
                if (this.allAttributes.ContainsKey(attribute))
                {
                    return;
                }
            }

            this.allAttributes.Add(attribute, value);
        }

        public Boolean HasAttributes
        {
            get
            {
                return this.allAttributes != null;
            }
        }

        public Dictionary<String, String> Attributes
        {
            get
            {
                return this.allAttributes;
            }
        }

        /// <summary>
        /// Reading back the last list entry returns the item just added, and the cast matches the
        /// type constructed on the line before.
        /// </summary>
        public IXmlElement CreateXmlElement(String type)
        {
            if (this.allXmlItems == null)
            {
                this.allXmlItems = new List<IXmlItem>(1);
            }
            this.allXmlItems.Add(new XmlElement(this, type));

            return (XmlElement)this.allXmlItems[this.allXmlItems.Count - 1];
        }

        public IXmlComment CreateXmlComment(String value)
        {
            if (this.allXmlItems == null)
            {
                this.allXmlItems = new List<IXmlItem>(1);
            }
            this.allXmlItems.Add(new XmlComment(value));

            return (XmlComment)this.allXmlItems[this.allXmlItems.Count - 1];
        }

        public IXmlProcessingInstruction CreateXmlProcessingInstruction(String value)
        {
            if (this.allXmlItems == null)
            {
                this.allXmlItems = new List<IXmlItem>(1);
            }
            this.allXmlItems.Add(new XmlProcessingInstruction(value));

            return (XmlProcessingInstruction)this.allXmlItems[this.allXmlItems.Count - 1];
        }

        /// <summary>
        /// Also true when the only children are comments or processing instructions, so the analyse
        /// step descends into such an element and does not treat it as a reference leaf.
        /// </summary>
        public Boolean HasXmlItems
        {
            get
            {
                return this.allXmlItems != null;
            }
        }

        public List<IXmlItem> XmlItems
        {
            get
            {
                return this.allXmlItems;
            }
        }

        #endregion Implementation of IXmlElement

        #region Implementation of IIdentifiable

        /// <summary>
        /// Create Identifiable elements.
        /// </summary>
        /// <param name="type">Xml type</param>
        /// <returns>Created Identifiable elements</returns>
        public IIdentifiable CreateIdentifiable(String type)
        {
            if (this.allXmlItems == null)
            {
                this.allXmlItems = new List<IXmlItem>(1);
            }
            // Stores an Identifiable rather than a plain XmlElement, so the populators can set
            // LongName and Desc on it.
            this.allXmlItems.Add(new Identifiable(this, type));

            return (IIdentifiable)this.allXmlItems[this.allXmlItems.Count - 1];
        }

        /// <summary>
        /// Create Unit elements.
        /// </summary>
        /// <param name="type">Xml type</param>
        /// <returns>Created Unit elements</returns>
        public IUnit CreateUnit(String type)
        {
            if (this.allXmlItems == null)
            {
                this.allXmlItems = new List<IXmlItem>(1);
            }
            // Stores a Unit, which also carries DisplayName for UnitPopulator to set.
            this.allXmlItems.Add(new Unit(this, type));

            return (IUnit)this.allXmlItems[this.allXmlItems.Count - 1];
        }

        #endregion Implementation of IIdentifiable
    }
}
