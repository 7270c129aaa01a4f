/*
 * Describes a signal with its length, data type policy, initial value, network representation and
 * system signal, plus its receiving communication connectors.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   ISignal
     * 
     * Super Classes:
     *   Identifiable
     */
    public interface IISignal: IIdentifiable, IReferrable, IArObject, IExtractable
    {
        string Suffix { get; }
        string ShortNameSuffix { get; }
        DataTypePolicy DataTypePolicy { get; }
        /// <summary>
        /// The initial value exists both as double? and as ulong?, so large unsigned values that a
        /// double cannot hold exactly can be kept in UInitValue.
        /// </summary>
        double? InitValue { get; }
        ulong? UInitValue { get; }
        long Length { get; }
        ISwDataDefProps NetworkRepresentationProps { get; }
        ISystemSignal SystemSignal { get; }
        string RoutingSignature { get; set; }
        void AddRxCommunicationConnector(ICommunicationConnector connector);
        bool ContainsRxCommunicationConnector(ICommunicationConnector connector);
    }
}
