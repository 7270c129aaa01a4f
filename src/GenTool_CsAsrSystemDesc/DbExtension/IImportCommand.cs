/*
 * Command with one parameterless Execute method that returns a bool.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal interface IImportCommand
	{
		bool Execute();
	}
}
