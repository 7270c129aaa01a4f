/*
 * Creates a multiplexer on a PDU and routes the SWITCH, DYNAMIC-PART and STATIC-PART child
 * elements to populators bound to it. Only the two part populators also receive SystemManager.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class Multiplexer30Populator : ElementPopulator
    {
        private const String DYNAMIC_PART = "DYNAMIC-PART";
        private const String STATIC_PART = "STATIC-PART";
        private const String SWITCH = "SWITCH";

        private readonly IMultiplexer30 currentMultiplexer;
        private readonly SystemManager systemManager;

        public Multiplexer30Populator(IPdu currentPdu, SystemManager systemManager)
        {
            // The multiplexer is created as soon as this populator is, before any child element is
            // read.
            this.currentMultiplexer = currentPdu.CreateMultiplexer();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            if (this.currentMultiplexer == null)
            {
                // If CreateMultiplexer gave no multiplexer, every child element yields null.
                return null;
            }
            if (element == SWITCH)
            {
                return new MultiplexerSwitchPopulator(this.currentMultiplexer);
            }
            else if (element == DYNAMIC_PART)
            {
                return new DynamicPartPopulator(this.currentMultiplexer, systemManager);
            }
            else if (element == STATIC_PART)
            {
                return new StaticPartPopulator(this.currentMultiplexer, systemManager);
            }
            else
            {
                // Other names go to the ElementPopulator base.
                return base.GetDataPopulator(element);
            }
        }
    }
}
