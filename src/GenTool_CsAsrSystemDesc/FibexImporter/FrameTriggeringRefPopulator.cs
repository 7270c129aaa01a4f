/*
 * Turns an ID-REF attribute into a frame triggering from the channel of the ECU port's parent, and
 * stores it on the port given at construction. Any other attribute goes to the base populator
 * unchanged.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class FrameTriggeringRefPopulator : PropertyPopulator
    {
        private readonly IECUPort currentECUPort;

        public FrameTriggeringRefPopulator(IECUPort currentECUPort)
        {
            this.currentECUPort = currentECUPort;
        }

        public override String AttributeValue
        {
            set
            {
                if (this.attribute == ID_REF)
                {
                    // If the parent has no channel, the reference is dropped silently instead of
                    // being looked up.
                    if (this.currentECUPort.Parent.Channel == null)
                    {
                        return;
                    }
                    this.currentECUPort.FrameTriggering = this.currentECUPort.Parent.Channel.GetFrameTriggering(value);
                }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }
    }
}
