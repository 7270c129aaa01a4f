/*
 * Populates a transport-protocol channel within a TP config. The ID attribute fetches the channel
 * with GetTpChannel and marks it resolved. On first use it also caches reflected property handles
 * for the scalar fields. GetDataPopulator then maps each child element to a populator: generic
 * long, string and bool value populators over those handles for scalar fields, nested enum
 * populators for ACKTYPE, ADDRESSING-TYPE and MAXIMUM-MESSAGE-LENGTH, and connection or PDU-usage
 * populators for list items. The plural containers return this populator. Before an ID arrives,
 * child elements get null and other attributes are dropped.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System;
using System.Reflection;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    class TpChannelPopulator : ObjectPopulator
    {
        /// <summary>
        /// Maps ACKTYPE text to FrtpAckType. Any other text leaves AckType unchanged.
        /// </summary>
        private class AckTypePopulator : PropertyPopulator
        {
            private const string ACK_TYPE__FRTP_NO = "FRTP_NO";
            private const string ACK_TYPE__FRTP_ACK_WITHOUT_RT = "FRTP_ACK_WITHOUT_RT";
            private const string ACK_TYPE__FRTP_ACK_WITH_RT = "FRTP_ACK_WITH_RT";

            private readonly ITpChannel currentTpChannel;

            public AckTypePopulator(ITpChannel currentTpChannel)
            {
                this.currentTpChannel = currentTpChannel;
            }

            public override String ElementValue
            {
                set
                {
                    if (value == ACK_TYPE__FRTP_NO)
                        currentTpChannel.AckType = FrtpAckType.FrtpNo;
                    else if (value == ACK_TYPE__FRTP_ACK_WITHOUT_RT)
                        currentTpChannel.AckType = FrtpAckType.FrtpAckWithoutRt;
                    else if (value == ACK_TYPE__FRTP_ACK_WITH_RT)
                        currentTpChannel.AckType = FrtpAckType.FrtpAckWithRt;
                }
            }
        }

        /// <summary>
        /// Maps ADDRESSING-TYPE text FRTP_OB or FRTP_TB to FrtpAddressingType. Other values leave
        /// AddressingType unchanged.
        /// </summary>
        private class AddressingTypePopulator : PropertyPopulator
        {
            private const string ADDRESSING_TYPE__FRTP_OB = "FRTP_OB";
            private const string ADDRESSING_TYPE__FRTP_TB = "FRTP_TB";

            private readonly ITpChannel currentTpChannel;

            public AddressingTypePopulator(ITpChannel currentTpChannel)
            {
                this.currentTpChannel = currentTpChannel;
            }

            public override String ElementValue
            {
                set
                {
                    if (value == ADDRESSING_TYPE__FRTP_OB)
                        currentTpChannel.AddressingType = FrtpAddressingType.FrtpOb;
                    else if (value == ADDRESSING_TYPE__FRTP_TB)
                        currentTpChannel.AddressingType = FrtpAddressingType.FrtpTb;
                }
            }
        }

        /// <summary>
        /// Maps MAXIMUM-MESSAGE-LENGTH text to FrtpMaximumMessageLength. The comparison is exact,
        /// so "frtp_iso" is ignored.
        /// </summary>
        private class MaximumMessageLengthPopulator : PropertyPopulator
        {
            private const string MAXIMUM_MESSAGE_LENGTH__FRTP_ISO = "FRTP_ISO";
            private const string MAXIMUM_MESSAGE_LENGTH__FRTP_ISO6 = "FRTP_ISO6";
            private const string MAXIMUM_MESSAGE_LENGTH__FRTP_L4G = "FRTP_L4G";

            private readonly ITpChannel currentTpChannel;

            public MaximumMessageLengthPopulator(ITpChannel currentTpChannel)
            {
                this.currentTpChannel = currentTpChannel;
            }

            public override String ElementValue
            {
                set
                {
                    if (value == MAXIMUM_MESSAGE_LENGTH__FRTP_ISO)
                        currentTpChannel.MaximumMessageLength = FrtpMaximumMessageLength.FrtpIso;
                    else if (value == MAXIMUM_MESSAGE_LENGTH__FRTP_ISO6)
                        currentTpChannel.MaximumMessageLength = FrtpMaximumMessageLength.FrtpIso6;
                    else if (value == MAXIMUM_MESSAGE_LENGTH__FRTP_L4G)
                        currentTpChannel.MaximumMessageLength = FrtpMaximumMessageLength.FrtpL4g;
                }
            }
        }

        private const string CHANNEL_ID = "CHANNEL-ID";
        private const string TIMEOUT_BS = "TIMEOUT-BS";
        private const string TIMEOUT_CR = "TIMEOUT-CR";
        private const string TP_CONNECTION = "TP-CONNECTION";
        private const string TP_CONNECTIONS = "TP-CONNECTIONS";
        private const string TP_FC_PDU_USAGE = "TP-FC-PDU-USAGE";
        private const string TP_FC_PDU_USAGES = "TP-FC-PDU-USAGES";
        private const string TP_PDU_USAGE = "TP-PDU-USAGE";
        private const string TP_PDU_USAGES = "TP-PDU-USAGES";
        private const string TRANSMIT_CANCELLATION = "TRANSMIT-CANCELLATION";
        private const string ACKTYPE = "ACKTYPE";
        private const string ADDRESSING_TYPE = "ADDRESSING-TYPE";
        private const string GROUP_SEGMENTATION = "GROUP-SEGMENTATION";
        private const string MAX_BLOCK_SIZE = "MAX-BLOCK-SIZE";
        private const string MAX_RETRIES = "MAX-RETRIES";
        private const string MAXIMUM_MESSAGE_LENGTH = "MAXIMUM-MESSAGE-LENGTH";

        /// <summary>
        /// Shared across instances and assigned together on the first ID attribute, using that
        /// channel's runtime type.
        /// </summary>
        private static PropertyInfo PROP_CHANNEL_ID;
        private static PropertyInfo PROP_TIMEOUT_BS;
        private static PropertyInfo PROP_TIMEOUT_CR;
        private static PropertyInfo PROP_TRANSMIT_CANCELLATION;
        private static PropertyInfo PROP_GROUP_SEGMENTATION;
        private static PropertyInfo PROP_MAX_BLOCK_SIZE;
        private static PropertyInfo PROP_MAX_RETRIES;

        private readonly ITpConfig currentTpConfig;
        private readonly SystemManager systemManager;

        /// <summary>
        /// Null until the ID attribute selects a channel.
        /// </summary>
        private ITpChannel currentTpChannel;

        public TpChannelPopulator(ITpConfig currentTpConfig, SystemManager systemManager)
        {
            this.currentTpConfig = currentTpConfig;
            this.systemManager = systemManager;
        }

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentTpChannel;
            }
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            // Children seen before an ID get no populator.
            if (currentTpChannel == null) return null;
            // CHANNEL-ID, MAX-BLOCK-SIZE and MAX-RETRIES go through LongValuePopulator, while the
            // two timeouts go through StringValuePopulator, so their text is handed over unparsed.
            if (element == CHANNEL_ID) return new LongValuePopulator(currentTpChannel, PROP_CHANNEL_ID);
            if (element == TIMEOUT_BS) return new StringValuePopulator(currentTpChannel, PROP_TIMEOUT_BS);
            if (element == TIMEOUT_CR) return new StringValuePopulator(currentTpChannel, PROP_TIMEOUT_CR);
            if (element == TRANSMIT_CANCELLATION) return new BoolValuePopulator(currentTpChannel, PROP_TRANSMIT_CANCELLATION);
            // The plural container elements return this populator, so each contained item element
            // is dispatched back here.
            if (element == TP_CONNECTIONS) return this;
            // Each TP-CONNECTION gets its own populator bound to the current channel.
            if (element == TP_CONNECTION) return new TpConnectionPopulator(currentTpChannel);
            if (element == TP_PDU_USAGES) return this;
            // PDU-usage populators also receive the system manager; the connection populator does
            // not.
            if (element == TP_PDU_USAGE) return new TpPduUsagePopulator(currentTpChannel, systemManager);
            if (element == TP_FC_PDU_USAGES) return this;
            if (element == TP_FC_PDU_USAGE) return new TpFcPduUsagePopulator(currentTpChannel, systemManager);
            // Enum-valued elements use the nested populators above, which set the channel property
            // directly instead of through a reflected handle.
            if (element == ACKTYPE) return new AckTypePopulator(currentTpChannel);
            if (element == ADDRESSING_TYPE) return new AddressingTypePopulator(currentTpChannel);
            if (element == GROUP_SEGMENTATION) return new BoolValuePopulator(currentTpChannel, PROP_GROUP_SEGMENTATION);
            if (element == MAX_BLOCK_SIZE) return new LongValuePopulator(currentTpChannel, PROP_MAX_BLOCK_SIZE);
            if (element == MAX_RETRIES) return new LongValuePopulator(currentTpChannel, PROP_MAX_RETRIES);
            if (element == MAXIMUM_MESSAGE_LENGTH) return new MaximumMessageLengthPopulator(currentTpChannel);
            return base.GetDataPopulator(element);
        }

        public override String AttributeValue
        {
            set
            {
                // There is no OID branch here, unlike EventGroupPopulator and PackagePopulator. An
                // OID therefore reaches the base class once a channel is set.
                if (attribute == ID)
                {
                    currentTpChannel = currentTpConfig.GetTpChannel(value);
                    currentTpChannel.SetResolved();
                    // Checking one handle is enough because all seven are assigned together below.
                    if (PROP_CHANNEL_ID != null) return;
                    // Properties are looked up on the runtime class returned by GetTpChannel, not
                    // on ITpChannel.
                    PROP_CHANNEL_ID = currentTpChannel.GetType().GetProperty("ChannelID");
                    PROP_TIMEOUT_BS = currentTpChannel.GetType().GetProperty("TimeoutBs");
                    PROP_TIMEOUT_CR = currentTpChannel.GetType().GetProperty("TimeoutCr");
                    PROP_TRANSMIT_CANCELLATION = currentTpChannel.GetType().GetProperty("TransmitCancellation");
                    PROP_GROUP_SEGMENTATION = currentTpChannel.GetType().GetProperty("GroupSegmentation");
                    PROP_MAX_BLOCK_SIZE = currentTpChannel.GetType().GetProperty("MaxBlockSize");
                    PROP_MAX_RETRIES = currentTpChannel.GetType().GetProperty("MaxRetries");
                }
                else
                {
                    // Non-ID attributes that arrive before a channel is selected are dropped.
                    if (currentTpChannel == null) return;
                    base.AttributeValue = value;
                }
            }
        }
    }
}
