/*
 * Holds the settings of one TP node: its TP address, addressing type, numeric values such as
 * StMin, BufferRequest and the Max values, timing values kept as strings, and the connectors it
 * references. Numeric settings start null and string ones start empty, so an unset value can be
 * told apart from zero.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class TpNode : NamedElement, ITpNode
    {
        ITpAddress tpAddress                      = null;

        long? stMin                               = null;
        string timeoutAr                          = "";
        string timeoutAs                          = "";
        AddressingType? addressing                = null;
        long? bufferRequest                       = null;
        long? maxAr                               = null;
        long? maxAs                               = null;
        long? maxFrif                             = null;
        string timeBuffer                         = "";
        string timeFrif                           = "";

        /// <summary>
        /// Returned directly by Connectors, so the caller gets the live list rather than a copy.
        /// </summary>
        private List<IConnector>  refConnectors = new List<IConnector>();

        public TpNode(string id) : base(id) { }

        public long? StMin
        {
            get { return stMin; }
            set { stMin = value; }
        }

        public string TimeoutAr
        {
            get { return timeoutAr; }
            set { timeoutAr = value; }
        }

        public string TimeoutAs
        {
            get { return timeoutAs; }
            set { timeoutAs = value; }
        }

        public ITpAddress TpAddress
        {
            get { return tpAddress; }
            set { tpAddress= value; }
        }

        public AddressingType? Addressing
        {
            get { return addressing; }
            set { addressing = value; }
        }

        public long? BufferRequest
        {
            get { return bufferRequest; }
            set { bufferRequest = value; }
        }

        public long? MaxAr
        {
            get { return maxAr; }
            set { maxAr = value; }
        }

        public long? MaxAs
        {
            get { return maxAs; }
            set { maxAs = value; }
        }

        public long? MaxFrif
        {
            get { return maxFrif; }
            set { maxFrif = value; }
        }

        public string TimeBuffer
        {
            get { return timeBuffer; }
            set { timeBuffer = value; }
        }

        public string TimeFrif
        {
            get { return timeFrif; }
            set { timeFrif = value; }
        }

        /// <summary>
        /// Appends without checking for duplicates or null, so adding the same connector twice
        /// stores it twice.
        /// </summary>
        public void AddConnector(IConnector connector)
        {
            refConnectors.Add(connector);
        }

        public List<IConnector> Connectors
        {
            get { return refConnectors; }
        }
    }
}
