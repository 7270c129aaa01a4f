/*
 * Sits at the bottom of the populator stack and handles events that occur outside any element.
 * Declaration attributes, and comments or processing instructions at document level, go to the
 * system manager, and the document element goes to a new AutosarPopulator.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class SystemDescrPopulator : IDataPopulator
    {
        #region Private Fields

        private readonly ISystemManager systemManager;

        #endregion

        #region Public Constructors

        public SystemDescrPopulator(ISystemManager systemManager)
        {
            this.systemManager = systemManager;
        }

        #endregion Public Constructors

        #region Implementation of IDataPopulator

        public void SetAttribute(String attribute, String value)
        {
            this.systemManager.SetAttribute(attribute, value);
        }

        #region Not Implemented

        /// <summary>
        /// A DEST value or text that reaches the document level is dropped.
        /// </summary>
        public void SetDest(String value)
        {
            // Should not happen.
        }

        public void SetElement(String value)
        {
            // Should not happen.
        }

        #endregion

        public void AddComment(String value)
        {
            this.systemManager.CreateXmlComment(value);
        }

        public void AddProcessingInstruction(String value)
        {
            this.systemManager.CreateXmlProcessingInstruction(value);
        }

        /// <summary>
        /// Called for every top-level element; each call adds a new parentless element to the
        /// system manager's item list.
        /// </summary>
        public IDataPopulator GetDataPopulator(String type)
        {
            return new AutosarPopulator(this.systemManager, type);
        }

        #endregion
    }
}
