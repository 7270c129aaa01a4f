/*
 * Holds one TP high-level routing. It keeps the ECU instance it belongs to, plus one source and
 * one target TP connection slot for each of CAN, LIN and FlexRay. Connection reference populators
 * fill these slots one element at a time.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class TpHighLevelRouting:ITpHighLevelRouting
    {
        private IEcuInstance ecuInstance;
        private ICanTpConnection sourceCanTpConnection;
        private ILinTpConnection sourceLinTpConnection;
        private IFlexrayTpConnection sourceFlexrayTpConnection;
        private ICanTpConnection targetCanTpConnection;
        private ILinTpConnection targetLinTpConnection;
        private IFlexrayTpConnection targetFlexrayTpConnection;

        // --- Constructors ---

        public TpHighLevelRouting()
        {
        }

        // --- Properties ---

        public IEcuInstance EcuInstance
        {
            get { return this.ecuInstance; }
            set { this.ecuInstance = value; }
        }

        /// <summary>
        /// The six connection slots are independent plain fields, and setting one never clears
        /// another. If several source references are read, more than one source slot can therefore
        /// be filled at once.
        /// </summary>
        public ICanTpConnection SourceCanTpConnection
        {
            get { return this.sourceCanTpConnection; }
            set { this.sourceCanTpConnection = value; }
        }

        public ILinTpConnection SourceLinTpConnection
        {
            get { return this.sourceLinTpConnection; }
            set { this.sourceLinTpConnection = value; }
        }

        public IFlexrayTpConnection SourceFlexrayTpConnection
        {
            get { return this.sourceFlexrayTpConnection; }
            set { this.sourceFlexrayTpConnection = value; }
        }

        public ICanTpConnection TargetCanTpConnection
        {
            get { return this.targetCanTpConnection; }
            set { this.targetCanTpConnection = value; }
        }

        public ILinTpConnection TargetLinTpConnection
        {
            get { return this.targetLinTpConnection; }
            set { this.targetLinTpConnection = value; }
        }

        public IFlexrayTpConnection TargetFlexrayTpConnection
        {
            get { return this.targetFlexrayTpConnection; }
            set { this.targetFlexrayTpConnection = value; }
        }
    }
}
