/*
 * Parses one source file into the given system manager and reports whether the XML could be read.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;
    using System.Xml;

    internal sealed class AutosarImportCommand
    {
        #region Private Fields

        private static readonly AutosarImportCommand instance = new AutosarImportCommand();
        #endregion

        #region Private Constructors

        private AutosarImportCommand()
        {
        }

        #endregion

		#region Public Methods

		public Boolean Execute(String sourceFile, ISystemManager systemManager)
        {
            try
            {
                // Each call builds a new populator stack that starts at the system-level
                // populator. Only an XmlException turns into false; other exceptions, such as a
                // missing file, propagate to the caller.
                XmlAutosarReader.Instance.ReadElements(sourceFile, new DataPopulatorManager(systemManager));

                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        #endregion Public Methods

        #region Singleton

        /// <summary>
        /// Singleton
        /// </summary>
        public static AutosarImportCommand Instance
        {
            get
            {
                return AutosarImportCommand.instance;
            }
        }

		#endregion
    }
}
