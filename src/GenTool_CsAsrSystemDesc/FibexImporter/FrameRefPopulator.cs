/*
 * Links a frame triggering to its frame by looking up the ID_REF attribute value in SystemManager.
 * Other attributes go to the base setter.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class FrameRefPopulator : PropertyPopulator
    {
        private readonly IFrameTriggering currentFrameTriggering;
        private readonly SystemManager systemManager;

        public FrameRefPopulator(IFrameTriggering currentFrameTriggering, SystemManager systemManager)
        {
            this.currentFrameTriggering = currentFrameTriggering;
            this.systemManager = systemManager;
        }

        public override String AttributeValue
        {
            set
            {
                if (this.attribute == ID_REF)
                {
                    // The result of GetFrame for the id is assigned directly, with no null check
                    // at this point.
                    this.currentFrameTriggering.Frame = systemManager.GetFrame(value);
                }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }
    }
}
