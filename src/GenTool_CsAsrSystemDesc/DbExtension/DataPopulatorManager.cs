/*
 * Tracks the parser's position in the element tree with two parallel stacks that hold one
 * populator and one element name for each open element. RequestDataPopulator pushes onto both
 * stacks for each opening element and ReleaseDataPopulator pops both, so calls must pair up. A
 * null populator entry marks an ignored subtree.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    using System.Collections.Generic;

    internal class DataPopulatorManager
    {
        private const string EXTRACT_EXTENSION = "EXTRACT-EXTENSION";
        private readonly ISystemManager systemManager;
        private readonly Stack<DataPopulator> activeDataPopulators = new Stack<DataPopulator>();
        private readonly Stack<string> activeElements = new Stack<string>();

        public DataPopulatorManager( ISystemManager systemManager )
        {
            this.systemManager = systemManager;
        }

        public void RequestDataPopulator( string element )
        {
            DataPopulator current = null;
            // Stack enumeration runs from the top down, so this finds the innermost open element
            // that still has a populator.
            foreach( var dataPopulator in activeDataPopulators)
            {
                if ( dataPopulator != null)
                {
                    current = dataPopulator;
                    break;
                }
            }

            if ( current == null )
            {
                // With no live populator open anywhere, only EXTRACT-EXTENSION starts a new root;
                // any other element pushes null and its subtree is ignored.
                if ( element == EXTRACT_EXTENSION )
                {
                    current = new ExtractExtensionPopulator( this.systemManager );
                }
            }
            else
            {
                if ( activeDataPopulators.Peek() != null )
                {
                    current = activeDataPopulators.Peek().GetDataPopulator( element );
                    if ( current is UnknownElementPopulator )
                    {
                        // An unrecognised child is recorded once under its full path, e.g.
                        // "/EXTRACT-EXTENSION/FOO", and then treated as ignored.
                        string path = this.currentPath + "/" + element;
                        if (!this.systemManager.ContainsUnknownElement(path))
                        {
                            this.systemManager.AddUnknownElement(path);
                        }
                        current = null;
                    }
                }
                else
                {
                    // Inside an ignored element every descendant stays ignored, even if an outer
                    // populator could handle its name.
                    current = null;
                }
            }

            // Both stacks are pushed on every path, null included, so they keep the same depth for
            // the matching release.
            activeDataPopulators.Push( current );
            activeElements.Push( element );
        }

        public void ReleaseDataPopulator()
        {
            if (activeDataPopulators.Count == 0)
            {
                return;
            }

            activeDataPopulators.Pop();
            activeElements.Pop();
        }

        public IDataPopulator CurrentDataPopulator
        {
            get
            {
                if ( this.activeDataPopulators.Count <= 0 )
                {
                    return null;
                }

                return this.activeDataPopulators.Peek();
            }
        }

        private string currentPath
        {
            get
            {
                string ret = "";
                // Prepending each name while walking from the top turns stack order into
                // root-first order: with A pushed before B, the result is "/A/B".
                foreach (string element in this.activeElements)
                {
                    ret = "/" + element + ret;
                }
                return ret;
            }
        }
    }
}
