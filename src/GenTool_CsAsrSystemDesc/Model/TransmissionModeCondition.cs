/*
 * Immutable pair of a data filter and a signal-to-PDU mapping, both fixed by the constructor and
 * exposed through read-only properties; null arguments are stored as given.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    class TransmissionModeCondition : ITransmissionModeCondition
    {
        private readonly IDataFilter dataFilter;
        private readonly IISignalToIPduMapping signalInIPdu;

        public TransmissionModeCondition(IDataFilter dataFilter, IISignalToIPduMapping signalInIPdu)
        {
            this.dataFilter = dataFilter;
            this.signalInIPdu = signalInIPdu;
        }

        #region ITransmissionModeCondition Member
        public IDataFilter DataFilter
        {
            get { return dataFilter; }
        }

        public IISignalToIPduMapping SignalInIPdu
        {
            get { return signalInIPdu; }
        }
        #endregion
    }
}
