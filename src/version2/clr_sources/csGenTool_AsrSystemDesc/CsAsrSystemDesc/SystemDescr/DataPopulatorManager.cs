/*
 * Tracks which populator receives the parser's events by keeping a stack that mirrors the open XML
 * elements. Each start tag pushes the child populator returned by the current one, and each
 * release pops back to the parent.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;
    using System.Collections.Generic;

    internal class DataPopulatorManager
    {
        #region Private Fields

        private IDataPopulator currentDataPopulator;
        /// <summary>
        /// The bottom entry is the system-level populator pushed in the constructor, and it is
        /// never popped.
        /// </summary>
        private readonly Stack<IDataPopulator> activeDataPopulators = new Stack<IDataPopulator>(16);

        #endregion

        #region Public Constructors

        public DataPopulatorManager(ISystemManager systemManager)
        {
            this.currentDataPopulator = new SystemDescrPopulator(systemManager);
            this.activeDataPopulators.Push(this.currentDataPopulator);
        }
        #endregion

		#region Public Methods

		public void RequestDataPopulator(String type)
        {
            this.currentDataPopulator = this.currentDataPopulator.GetDataPopulator(type);
            this.activeDataPopulators.Push(this.currentDataPopulator);
        }

        public void ReleaseDataPopulator()
        {
            // Ignores an unmatched release, so the system-level populator always stays at the
            // bottom and CurrentDataPopulator is never left empty.
            if (this.activeDataPopulators.Count <= 1)
            {
                return;
            }
            this.activeDataPopulators.Pop();
            this.currentDataPopulator = this.activeDataPopulators.Peek();
        }

        #endregion Public Methods

        public IDataPopulator CurrentDataPopulator
        {
            get
            {
                return this.currentDataPopulator;
            }
        }
    }
}
