/*
 * Fills a PDU triggering that belongs to a channel. The ID attribute selects the triggering from
 * the channel and marks it resolved; if the id begins with "diag_", it instead flags the whole
 * element to be skipped. Child elements are then routed to timing and PDU-reference populators.
 * Until an ID has been seen, all children and other attributes are dropped.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class PduTriggeringPopulator : ElementPopulator
    {
        private const String CYCLIC_TIMING = "CYCLIC-TIMING";
        private const String EVENT_CONTROLLED_TIMING = "EVENT-CONTROLLED-TIMING";
        private const String MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";
        private const String PDU_REF = "PDU-REF";
        private const String REQUEST_CONTROLLED_TIMING = "REQUEST-CONTROLLED-TIMING";
        private const String TIMINGS = "TIMINGS";

        private readonly IChannel currentChannel;
        private IPduTriggering currentPduTriggering;
        private readonly SystemManager systemManager;
        /// <summary>
        /// This is set once a diag_ id is seen and never cleared, so the instance ignores
        /// everything that follows.
        /// </summary>
        private Boolean skipElement;

        public PduTriggeringPopulator(IChannel currentChannel, SystemManager systemManager)
        {
            this.currentChannel = currentChannel;
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            if (this.skipElement)
            {
                // This is checked before the null test. A skipped element has no triggering
                // anyway, and both cases yield null.
                return null;
            }
            if (this.currentPduTriggering == null)
            {
                return null;
            }
            if (element == TIMINGS)
            {
                // TIMINGS is only a wrapper; returning this sends its timing children back to this
                // method.
                return this;
            }
            else if (element == CYCLIC_TIMING)
            {
                return new CyclicTimingPopulator(this.currentPduTriggering, systemManager);
            }
            else if (element == EVENT_CONTROLLED_TIMING)
            {
                // Each timing element creates its timing on the triggering inside the new
                // populator's constructor.
                return new EventControlledTimingPopulator(this.currentPduTriggering, systemManager);
            }
            else if (element == REQUEST_CONTROLLED_TIMING)
            {
                return new RequestControlledTimingPopulator(this.currentPduTriggering);
            }
            else if (element == PDU_REF)
            {
                return new PduRefPopulator(this.currentPduTriggering, systemManager);
            }
            else if (element == MANUFACTURER_EXTENSION)
            {
                // Unlike EventControlledTimingPopulator, this class answers MANUFACTURER-EXTENSION
                // with null instead of this.
                return null;
            }
            else
            {
                return base.GetDataPopulator(element);
            }
        }

        public override String AttributeValue
        {
            set
            {
                // EXSLT is ignored whether or not a triggering exists.
                if (this.attribute == EXSLT)
                {
                    return;
                }
                if (this.attribute == ID)
                {
                    // For example, id "diag_Req" sets skipElement and no triggering is fetched,
                    // while "PT_Req" goes on to GetPduTriggering. The prefix test is
                    // case-sensitive.
                    if (value.StartsWith("diag_"))
                    {
                        this.skipElement = true;
                        return;
                    }
                    this.currentPduTriggering = this.currentChannel.GetPduTriggering(value);
                    this.currentPduTriggering.SetResolved();
                }
                else
                {
                    if (this.currentPduTriggering == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }
    }
}
