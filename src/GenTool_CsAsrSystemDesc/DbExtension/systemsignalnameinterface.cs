/*
 * Links a short name to one signal IPdu and one system signal.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public interface ISystemSignalName
    {
        ISignalIPdu SignalIPdu { get; set; }
        ISystemSignal SystemSignal { get; set; }
        string ShortName { get; set; }
    }
}
