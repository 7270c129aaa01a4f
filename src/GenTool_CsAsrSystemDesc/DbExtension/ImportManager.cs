namespace GenTool_CsAsrSystemDesc.DbExtension
{
	/// <summary>
	/// Upper layer for import of the DB extension. Should start the import.
	/// 
	/// </summary>
	internal sealed class ImportManager
	{
		private ImportManager()
		{
		}

		public IImportCommand GetExtensionImportCommand(string extensionFile, ISystemManager systemManager)
		{
			DataPopulatorManager dataPopulatorManager;

			dataPopulatorManager = new DataPopulatorManager(systemManager);
			return new ExtensionImportCommand(extensionFile, dataPopulatorManager);
		}

		/// <summary>
		/// Gets the instance of the ImportManager.
		/// </summary>
		/// <value>
		/// The instance of the ImportManager.
		/// </value>
		public static ImportManager Instance
		{
			get
			{
				return instance;
			}
		}

		// static members

		private static readonly ImportManager instance = new ImportManager();
	}
}
