/*
 * Fills a dynamic part of the multiplexer given at construction. Its ID attribute fetches the part
 * from that multiplexer and marks it resolved. After that, segment positions and switched PDU
 * instances are handed to new child populators bound to the part. Until the ID has been read,
 * child elements get null and other attributes are dropped.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class DynamicPartPopulator : ObjectPopulator
    {
        private const string SEGMENT_POSITION = "SEGMENT-POSITION";

        private const string SEGMENT_POSITIONS = "SEGMENT-POSITIONS";

        private const string SWITCHED_PDU_INSTANCE = "SWITCHED-PDU-INSTANCE";

        private const string SWITCHED_PDU_INSTANCES = "SWITCHED-PDU-INSTANCES";

        private readonly IMultiplexer30 currentMultiplexer;
        
        /// <summary>
        /// Null until the ID attribute arrives; this is the object returned by CurrentObject.
        /// </summary>
        private IDynamicPart currentDynamicPart;

        private readonly SystemManager systemManager;

        #region DynamicPartPopulator

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentDynamicPart;
            }
        }

        public DynamicPartPopulator(IMultiplexer30 currentMultiplexer, SystemManager systemManager)
        {
            this.currentMultiplexer = currentMultiplexer;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// The plural wrapper elements return this populator, so each contained item is dispatched
        /// back here and gets its own populator.
        /// </summary>
        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentDynamicPart == null)
            {
                return null;
            }
            else if (element == SEGMENT_POSITIONS)
            {
                return this;
            }
            else if (element == SEGMENT_POSITION)
            {
                return new SegmentPositionPopulator(currentDynamicPart);
            }
            else if (element == SWITCHED_PDU_INSTANCES)
            {
                return this;
            }
            else if (element == SWITCHED_PDU_INSTANCE)
            {
                return new SwitchedPduInstancePopulator(currentDynamicPart, systemManager);
            }
            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                // No OID branch exists here. An OID attribute reaches the base class like any
                // other attribute once the part exists.
                if (attribute == ID)
                {
                    currentDynamicPart = currentMultiplexer.GetDynamicPart(value);
                    currentDynamicPart.SetResolved();
                }
                else
                {
                    if (currentDynamicPart == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }

        #endregion
    }
}
