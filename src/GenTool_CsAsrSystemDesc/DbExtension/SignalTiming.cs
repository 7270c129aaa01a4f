/*
 * Plain holder for one signal's timing: the referenced system signal, its send type and an Rx
 * timeout, each null until assigned.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Concrete implementation of ISignalTiming interface.
    /// </summary>
    internal class SignalTiming : ISignalTiming
    {
        private ISystemSignal systemSignal = null;
        /// <summary>
        /// An unmatched send-type string in SignalTimingPopulator leaves this unchanged.
        /// </summary>
        private SignalSendType? signalSendType = null;
        /// <summary>
        /// No unit or range is enforced here. SignalTimingPopulator stores whatever number it
        /// parses.
        /// </summary>
        private double? rxTimeout = null;

        /// <summary>
        /// Empty default constructor.
        /// </summary>
        public SignalTiming()
        {
        }

        #region ISignalTiming Members

        public ISystemSignal SystemSignal
        {
            get { return systemSignal; }
            set { systemSignal = value; }
        }

        public SignalSendType? SignalSendType
        {
            get { return signalSendType; }
            set { signalSendType = value; }
        }

        public double? RxTimeout
        {
            get { return rxTimeout; }
            set { rxTimeout = value; }
        }

        #endregion

    }
}
