/*
 * Base for bus frames. It holds a fixed length and name suffix, and the PDU-to-frame mappings that
 * place PDUs inside the frame. Mappings are created through the frame and keyed by their start
 * position, so at most one mapping can start at a given position, and they are listed in ascending
 * position order. ECU registration is delegated to an Extractable helper.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Abstract superclass for communication frames (LIN, FlexRay, CAN).
    /// See corresponding specs for more details.
    /// </summary>
    internal abstract class Frame : Identifiable, IFrame
    {
        private readonly Extractable extractable;
        private readonly String suffix;
        private readonly Int64 length;
        /// <summary>
        /// The key is the start position, and sorting by it makes PduToFrameMappings return
        /// mappings from lowest to highest position.
        /// </summary>
        private readonly SortedDictionary<Int64, PduToFrameMapping> allPduToFrameMappings = new SortedDictionary<Int64, PduToFrameMapping>();
        private readonly SortedDictionary<String, ICommunicationConnector> allRxCommunicationConnectors = new SortedDictionary<String, ICommunicationConnector>();
        private readonly SortedDictionary<String, ICommunicationConnector> allTxCommunicationConnectors = new SortedDictionary<String, ICommunicationConnector>();

        protected Frame(String package, String shortName, String suffix, String desc, Int64 length)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable();
            this.suffix = suffix;
            this.length = length;
        }


        // IExtractable interface implementation

        #region IExtractable Members

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        #endregion

        // IFrame interface implementation

        #region IFrame Members

        public String Suffix
        {
            get
            {
                return this.suffix;
            }
        }

        public String ShortNameSuffix
        {
            get
            {
                // Plain concatenation: ShortName "Frm" with suffix "_Tx" gives "Frm_Tx", and a
                // null suffix leaves ShortName unchanged.
                return this.ShortName + this.suffix;
            }
        }

        public Int64 Length
        {
            get
            {
                return this.length;
            }
        }

        public IPduToFrameMapping CreatePduToFrameMapping(String shortName, String desc, ByteOrder packingByteOrder, IPdu pdu, Int64 startPosition, Int64? updateIndicationBitPosition)
        {
            // Only the start position is checked. A second mapping at the same position returns
            // null even for a different PDU, while mappings at different positions are accepted
            // even if they overlap.
            if (this.allPduToFrameMappings.TryGetValue(startPosition, out PduToFrameMapping retrievedPduToFrameMapping))
            {
                return null; // already exists
            }
            
            // The mapping is created in this frame's package, not in one given by the caller.
            PduToFrameMapping pduToFrameMapping = new PduToFrameMapping(Package, shortName, desc, packingByteOrder, pdu, startPosition, updateIndicationBitPosition);
            this.allPduToFrameMappings.Add(startPosition, pduToFrameMapping);
            
            return pduToFrameMapping;
        }

        public IPduToFrameMapping GetPduToFrameMapping(Int64 startPosition)
        {
            // Gives null when no mapping starts at that position.
            this.allPduToFrameMappings.TryGetValue(startPosition, out PduToFrameMapping result);

            return result;
        }

        public List<IPduToFrameMapping> PduToFrameMappings
        {
            get
            {
                // Builds a new list on each read. For example, mappings created at 32 then 0 come
                // back as 0, 32.
                List<IPduToFrameMapping> result = new List<IPduToFrameMapping>();
                foreach (KeyValuePair<Int64, PduToFrameMapping> pair in this.allPduToFrameMappings)
                {
                    result.Add(pair.Value);
                }
                return result;
            }
        }

        #endregion
    }
}
