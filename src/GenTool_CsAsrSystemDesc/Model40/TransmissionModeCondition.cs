
/*
 * Immutable condition for a transmission mode: a data filter type with optional mask and x values,
 * tied to the signal-to-IPdu mapping it applies to.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    class TransmissionModeCondition : ArObject, ITransmissionModeCondition
    {
        private readonly DataFilterType dataFilterType;
        /// <summary>
        /// The constructor does not relate mask or x to the filter type, so any combination, nulls
        /// included, is stored as given.
        /// </summary>
        private readonly long? mask = null;
        private readonly long? x = null;
        private readonly IISignalToIPduMapping iSignalInIPdu;

        public TransmissionModeCondition(DataFilterType dataFilterType, long? mask, long? x, IISignalToIPduMapping iSignalInIPdu)
        {
            this.dataFilterType = dataFilterType;
            this.mask = mask;
            this.x = x;
            this.iSignalInIPdu = iSignalInIPdu;
        }

        public DataFilterType DataFilterType
        {
            get { return dataFilterType; }
        }

        public long? Mask
        {
            get { return mask; }
        }

        public long? X
        {
            get { return x; }
        }

        public IISignalToIPduMapping ISignalInIPdu
        {
            get { return iSignalInIPdu; }
        }
    }
}
