/*
 * Exporter contract: one Execute method taking a log flag and returning nothing.
 */
namespace GenTool_CsAsrSystemDesc.Exporter
{
    public interface IExportCommand
    {
        void Execute(bool log);
    }
}
