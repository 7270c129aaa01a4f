/*
 * Drives populators from element start and end events. Each RequestDataPopulator asks the
 * populator on top of a stack for a child handler and pushes the answer, and ReleaseDataPopulator
 * pops it, so the calls must come in matching pairs. A null entry marks an ignored element and
 * makes its whole subtree ignored. Unknown element paths are reported once to the system manager.
 */
using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// Data populator manager.
    /// </summary>
    class DataPopulatorManager
    {
        private const string FIBEX = "FIBEX";

        /// <summary>
        /// activeDataPopulators and activeElements are pushed and popped together, so each
        /// populator entry belongs to the element name at the same depth.
        /// </summary>
        private readonly Stack<DataPopulator> activeDataPopulators =
            new Stack<DataPopulator>();
        private readonly Stack<String> activeElements =
            new Stack<String>();
        private readonly SystemManager systemManager;
        private DataPopulator newDataPopulator;
        private string path = "";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemManager">System manager</param>
        public DataPopulatorManager(SystemManager systemManager)
        {
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Requests a Data Populator for a specified element.
        /// </summary>
        /// <param name="element">Element to be populated</param>
        public void RequestDataPopulator(string element)
        {
            newDataPopulator = null;
            if (activeDataPopulators.Count == 0)
            {
                // Only a root FIBEX element gets a populator; any other root pushes null, so the
                // document is skipped.
                if (element == FIBEX)
                {
                    newDataPopulator = new FibexPopulator(systemManager);
                }
            }
            else
            {
                if (activeDataPopulators.Peek() == null)
                {
                    newDataPopulator = null;
                }
                else
                {
                    newDataPopulator =
                        activeDataPopulators.Peek().GetDataPopulator(element);
                    if (newDataPopulator is UnknownElementPopulator)
                    {
                        path = "/" + element;
                        // Stack enumeration runs from the top down, so prepending each name
                        // rebuilds the path root first. For example, with FIBEX, ELEMENTS and
                        // CLUSTERS open and X requested, path becomes /X, then /CLUSTERS/X, then
                        // /ELEMENTS/CLUSTERS/X, then /FIBEX/ELEMENTS/CLUSTERS/X.
                        foreach (string anElement in activeElements)
                        {
                            path = "/" + anElement + path;
                        }
                        if (!systemManager.ContainsUnknownElement(path))
                        {                            
                            systemManager.AddUnknownElement(path);
                        }
                        // The unknown element is recorded and then treated like an ignored one.
                        newDataPopulator = null;
                    }
                }
            }
            // Null is pushed too, so every request leaves an entry for its matching release to
            // remove.
            activeDataPopulators.Push(newDataPopulator);
            activeElements.Push(element);
        }

        /// <summary>
        /// Releases the active Data Populator.
        /// </summary>
        public void ReleaseDataPopulator()
        {
            // An unmatched release is ignored instead of reaching Stack.Pop on an empty stack,
            // which would throw.
            if (activeDataPopulators.Count == 0)
            {
                return;
            }

            activeDataPopulators.Pop();
            activeElements.Pop();
        }

        /// <summary>
        /// Retrieves the active Data Populator.
        /// </summary>
        public IDataPopulator CurrentDataPopulator
        {
            get
            {
                if (activeDataPopulators.Count > 0)
                {
                    return activeDataPopulators.Peek();
                }

                return null;
            }
        }
    }
}
