/*
 * Fills a channel object from a channel element. The ID attribute fetches the channel from the
 * SystemManager. Attributes naming the type mark it as FlexRay or Ethernet. Child elements go to
 * populators for PDU triggerings, frame triggerings and the FlexRay channel name. The type
 * attribute may be read before or after the ID, so the type is kept in two flags until a channel
 * exists. Until an ID has been read, GetDataPopulator returns null and other attributes are
 * dropped. This also means the name property has been looked up before any child uses it.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System.Reflection;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class ChannelPopulator : RootObjectPopulator
    {
        private const string FLEXRAY_CHANNEL_NAME = "FLEXRAY-CHANNEL-NAME";

        private const string FRAME_TRIGGERING = "FRAME-TRIGGERING";

        private const string FRAME_TRIGGERINGS = "FRAME-TRIGGERINGS";

        private const string MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";

        private const string PDU_TRIGGERING = "PDU-TRIGGERING";

        private const string PDU_TRIGGERINGS = "PDU-TRIGGERINGS";

        private const string FINAL_TYPE__FLEXRAY_CHANNEL_TYPE = "flexray:CHANNEL-TYPE";

        private const string FINAL_TYPE__ETHERNET_CHANNEL_TYPE = "ethernet:CHANNEL-TYPE";

        /// <summary>
        /// Static, so it is shared by every instance and taken from the runtime type of the first
        /// channel resolved. If that type has no such property it stays null, and the lookup runs
        /// again on the next ID.
        /// </summary>
        private static PropertyInfo PROP_FLEXRAY_CHANNEL_NAME;
        
        private IChannel currentChannel;
        
        /// <summary>
        /// The ethernet and flexray flags hold a type attribute read before the ID; they are copied
        /// onto the channel when the ID arrives.
        /// </summary>
        private bool ethernet;

        private bool flexray;
        
        #region ChannelPopulator

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentChannel;
            }
        }

        public ChannelPopulator(SystemManager systemManager) : base(systemManager)
        {
        }

        /// <summary>
        /// The wrapper elements PDU-TRIGGERINGS and FRAME-TRIGGERINGS return this populator, so
        /// their items are dispatched back here and each item gets a fresh populator bound to the
        /// current channel.
        /// </summary>
        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentChannel == null)
            {
                return null;
            }
            else if (element == PDU_TRIGGERINGS)
            {
                return this;
            }
            else if (element == PDU_TRIGGERING)
            {
                return new PduTriggeringPopulator(currentChannel, systemManager);
            }
            else if (element == FRAME_TRIGGERINGS)
            {
                return this;
            }
            else if (element == FRAME_TRIGGERING)
            {
                return new FrameTriggeringPopulator(currentChannel, systemManager);
            }
            else if (element == FLEXRAY_CHANNEL_NAME)
            {
                return new StringValuePopulator(currentChannel, PROP_FLEXRAY_CHANNEL_NAME);
            }
            else if (element == MANUFACTURER_EXTENSION)
            {
                return null;
            }
            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                if (attribute == OID)
                {
                    return;
                }
                else if (attribute == ID)
                {
                    // Example: type "flexray:CHANNEL-TYPE" followed by ID "C1" first sets the
                    // flexray flag, then fetches C1 here and sets its FlexRay flag below. In the
                    // reverse order the type branch sets the flag on the channel directly.
                    currentChannel = systemManager.GetChannel(value);
                    currentChannel.SetResolved();
                    if (ethernet)
                    {
                        currentChannel.Ethernet = true;
                    }
                    if (flexray)
                    {
                        currentChannel.FlexRay = true;
                    }
                    if (PROP_FLEXRAY_CHANNEL_NAME == null)
                    {
                        PROP_FLEXRAY_CHANNEL_NAME = currentChannel.GetType().GetProperty("FlexRayChannelName");
                    }
                }
                else if (attribute == FINAL_TYPE || attribute == FINAL_TYPE2)
                {
                    if (value == FINAL_TYPE__FLEXRAY_CHANNEL_TYPE)
                    {
                        if (currentChannel != null)
                        {
                            currentChannel.FlexRay = true;
                        }
                        else
                        {
                            flexray = true;
                        }
                    }
                    if (value == FINAL_TYPE__ETHERNET_CHANNEL_TYPE)
                    {
                        if (currentChannel != null)
                        {
                            currentChannel.Ethernet = true;
                        }
                        else
                        {
                            ethernet = true;
                        }
                    }
                }
                else
                {
                    if (currentChannel == null)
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
