using System.Collections.Generic;


namespace GenTool_CsAsrSystemDesc.Model
{
    #pragma warning disable 0693

    /// <summary>
    /// Class which represents a Frame element.
    /// </summary>
    internal class Frame : Identifiable, IFrame
    {
        /// <summary>
        /// The constructor passes an empty IExtractable array, as CommunicationCluster does.
        /// </summary>
        private readonly Extractable extractable;
        #region Private Data

        private readonly string suffix;
        private readonly long length;
        /// <summary>
        /// Mappings are keyed by start position and listed in ascending order of it. Only identical
        /// start positions collide, so overlapping mappings with different start positions are all
        /// accepted.
        /// </summary>
        private readonly SortedDictionary<long, PduToFrameMapping> allPduToFrameMappings =
            new SortedDictionary<long, PduToFrameMapping>();
        #endregion
        #region Constructors


        public Frame(string package, string shortName,
            string suffix, string desc, long length)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable(new IExtractable[0]);
            this.suffix = suffix;
            this.length = length;
        }

        #endregion

        #region IFrame Interface Members


        /// <summary>
		/// Registers an ECU instance (which is the transitive consumer of this object).
        /// </summary>
        /// <param name="ecuInstance">ECU instance to register for.</param>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        /// <summary>
        /// List of all registered ECU instances.
        /// </summary>
        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        /// <summary>
        /// Gets suffix.
        /// </summary>
        public string Suffix
        {
            get
            {
                return suffix;
            }
        }

        /// <summary>
        /// Gets the concatenation of shortName and suffix.
        /// </summary>
        public string ShortNameSuffix
        {
            get
            {
                // The two parts are joined with no separator. Example: ShortName "Frame1" with
                // suffix "_Tx" gives "Frame1_Tx". A null suffix adds nothing.
                return ShortName + suffix;
            }
        }


        /// <summary>
        /// Gets length.
        /// </summary>
        public long Length
        {
            get
            {
                return length;
            }
        }

        /// <summary>
        /// Creates a new PduToFrame-Mapping if no mapping exists at the given startPosition.
        /// In this case null is returned.
        /// </summary>
        public IPduToFrameMapping CreatePduToFrameMapping(string shortName, string desc,
                ByteOrder packingByteOrder, IPdu pdu, long startPosition, long? updateIndicationBitPosition)
        {
            // Check if already added
            PduToFrameMapping item; 
            // An occupied start position returns null even for a different PDU, and the existing
            // mapping is kept.
            if (this.allPduToFrameMappings.TryGetValue(startPosition, out item) == true) 
            {
                return null;
            }

            // not added --> create and add it
            item = new PduToFrameMapping(Package, shortName, desc, packingByteOrder, pdu, startPosition, updateIndicationBitPosition);
            // The mapping takes this frame's package, not one supplied by the caller.
            this.allPduToFrameMappings.Add(startPosition, item);

            return item;
        }

        /// <summary>
        /// Gets the pduToFrame mapping of a passed startPosition. 
        /// </summary>
        public IPduToFrameMapping GetPduToFrameMapping(long startPosition)
        {
            PduToFrameMapping item;
            // Returns null when no mapping starts at that position.
            this.allPduToFrameMappings.TryGetValue(startPosition, out item);
            return item;
        }

        /// <summary>
        /// Gets pduToFrameMappings.
        /// </summary>
        public List<IPduToFrameMapping> PduToFrameMappings
        {
            get
            {
                // Returns a copy sorted by start position.
                List<IPduToFrameMapping> allPduToFrameMappingsAsList = new List<IPduToFrameMapping>();
                foreach (KeyValuePair<long, PduToFrameMapping> keyValue in this.allPduToFrameMappings)
                {
                    allPduToFrameMappingsAsList.Add(keyValue.Value);
                }

                return allPduToFrameMappingsAsList;
            }
        }
        #endregion
    }
}
