/*
 * Container and factory for FlexRay ArTp channels and nodes. A channel receives all its fixed
 * settings in one create call and has no Get here, so a caller keeps the returned object or
 * searches FlexrayArTpChannels. A node is created from a short name, a description and a generic
 * ITpAddress, and can be looked up by short name.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IFlexrayArTpConfig : ITpConfig, IExtractable
    {

        #region Operations

        IFlexrayArTpChannel CreateFlexrayArTpChannel(
            string shortName,
            long? channelID,
            FrArTpAckType? ackType,
            bool? extendedAddressing,
            long? maxBs,
            long? maxRetries,
            MaximumMessageLengthType? maximumMessageLength,
            bool? multicastSegmentation,
            double? timeoutBs,
            double? timeoutCr,
            bool? transmitCancellation);
        IFlexrayArTpNode CreateFlexrayArTpNode(string shortName, string desc, ITpAddress tpAddress);
        IFlexrayArTpNode GetFlexrayArTpNode(string shortName);


        #endregion

        #region Properties

        List<IFlexrayArTpChannel> FlexrayArTpChannels { get; }
        List<IFlexrayArTpNode> FlexrayArTpNodes { get; }

        #endregion
    }
}
