/*
 * Creates a multiplexer on the frame at construction and hands SWITCH and DATA children to
 * populators bound to it. Other elements go to the base class, and nothing is populated if the
 * frame yields no multiplexer.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    class MultiplexerPopulator : ElementPopulator
    {
        private const string SWITCH = "SWITCH";
        private const string DATA = "DATA";

        private readonly IMultiplexer currentMultiplexer;

        public MultiplexerPopulator(IFrame currentFrame)
        {
            currentMultiplexer = currentFrame.CreateMultiplexer();
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            if (currentMultiplexer == null) return null;
            if (element == SWITCH) return new MultiplexerSwitchPopulator(currentMultiplexer);
            if (element == DATA) return new MultiplexerDataPopulator(currentMultiplexer);
            return base.GetDataPopulator(element);
        }
    }
}
