/*
 * Plain holder pairing a short name with a signal I-PDU and a system signal, each set on its own
 * with no checks. The two references stay null and the name stays an empty string until assigned,
 * so a record can be partly filled.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class SystemSignalName : ISystemSignalName
    {
        private ISignalIPdu signalIPdu;
        private ISystemSignal systemSignal;
        private string shortName = "";

        public SystemSignalName()
        {
        }

        public ISignalIPdu SignalIPdu
        {
            get
            {
                return this.signalIPdu;
            }

            set
            {
                this.signalIPdu = value;
            }
        }

        public ISystemSignal SystemSignal
        {
            get
            {
                return this.systemSignal;
            }

            set
            {
                this.systemSignal = value;
            }
        }

        public string ShortName
        {
            get
            {
                return this.shortName;
            }

            set
            {
                this.shortName = value;
            }
        }
    }
}
