/*
 * Indexes a loaded element tree. It walks the tree from the root and records each element that has
 * a short name under its slash-joined path of short names. It records each childless element that
 * carries a DEST value as a reference to the path in its text. Execute then groups all recorded
 * elements by type, and lists paths held by several elements as ambiguous and paths held by none
 * as unresolved. The system manager sits in a field of the single instance only while Execute
 * runs, so calls must not overlap.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;
    using System.Collections.Generic;

    internal sealed class AutosarAnalyseCommand
    {
        #region Private Fields

        private ISystemManager systemManager;
        private static readonly AutosarAnalyseCommand instance = new AutosarAnalyseCommand();

        #endregion

        #region Private Constructors

        private AutosarAnalyseCommand()
        {
        }
        #endregion

		#region Public Methods

		public void Execute(ISystemManager systemManager)
        {
            // Nothing was loaded, or the root has no children, so the indexes are left untouched.
            if (systemManager.RootXmlElement == null)
            {
                return;
            }
            if (!systemManager.RootXmlElement.HasXmlItems)
            {
                return;
            }
            this.systemManager = systemManager;
            this.scanXmlElement("", this.systemManager.RootXmlElement);

            foreach (KeyValuePair<string, List<IXmlElement>> keyValuePair in systemManager.Referrables)
            {
                foreach (IXmlElement xmlElement in keyValuePair.Value)
                {
                    systemManager.AddType(xmlElement.Type, xmlElement);
                }

                // Several entries under one path come from elements with the same short-name
                // chain, such as two sibling packages both named A, which both land under /A.
                if (keyValuePair.Value.Count > 1)
                {
                    systemManager.AddAmbiguousRef(keyValuePair.Key);
                }

                // An empty list comes only from AddReference, which creates the path entry without
                // adding an element, so a path that is referenced but never declared ends up here.
                if (keyValuePair.Value.Count == 0)
                {
                    systemManager.AddUnresolvedRef(keyValuePair.Key);
                }
            }

            systemManager.AmbiguousRefs.Sort();
            systemManager.UnresolvedRefs.Sort();

            this.systemManager = null;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Example: starting from an empty path, a package with short name A holding an element
        /// with short name B gives /A and then /A/B. Because path is a local copy, siblings never
        /// see each other's suffix.
        /// </summary>
        private void scanXmlElement(String path, IXmlElement xmlElement)
        {
            if (xmlElement.ShortName != null)
            {
                path += ("/" + xmlElement.ShortName.Value);
                this.systemManager.AddReferrable(path, xmlElement);
            }

            foreach (IXmlItem xmlItem in xmlElement.XmlItems)
            {
                if (xmlItem is IXmlElement)
                {
                    if (((IXmlElement)xmlItem).HasXmlItems)
                    {
                        this.scanXmlElement(path, xmlItem as IXmlElement);
                    }
                    else
                    {
                        // Only childless elements are checked for DEST; an element with children
                        // is scanned further and never recorded as a reference.
                        if (((IXmlElement)xmlItem).Dest != null)
                        {
                            this.systemManager.AddReference(((IXmlElement)xmlItem).Value, (IXmlElement)xmlItem);
                        }
                    }
                }
            }
        }

        #endregion Private Methods

        #region Singleton

        /// <summary>
        /// Singleton
        /// </summary>
        public static AutosarAnalyseCommand Instance
        {
            get
            {
                return AutosarAnalyseCommand.instance;
            }
        }

		#endregion Singleton
    }
}
