/*
 * A FlexRay ArTp channel owned by an IFlexrayArTpConfig. It creates and looks up connections by
 * short name and takes N-PDUs through AddNPdu. Its read-only scalars match the eleven values
 * passed to IFlexrayArTpConfig.CreateFlexrayArTpChannel, so through these interfaces they can only
 * be given at creation. The remaining limits and times are settable afterwards.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IFlexrayArTpChannel : IArObject, IExtractable
    {

        #region Operations
        IFlexrayArTpConnection CreateFlexrayArTpConnection(string shortName);
        IFlexrayArTpConnection GetFlexrayArTpConnection(string shortName);
        void AddNPdu(INPdu npdu);

        #endregion

        #region Properties

        IFlexrayArTpConfig Parent { get; }
        /// <summary>
        /// ShortName is declared here directly. The create call takes a short name but, unlike
        /// CreateCanTpChannel, no description.
        /// </summary>
        string ShortName { get; }
        long? ChannelID { get; }
        FrArTpAckType? AckType { get; }
        bool? ExtendedAddressing { get; }
        long? MaxAr { get; set; }
        long? MaxAs { get; set; }
        long? MaxBs { get; }
        long? MaxFcWait { get; set; }
        long? MaxFrIf { get; set; }
        long? MaxRetries { get; }
        MaximumMessageLengthType? MaximumMessageLength { get; }
        double? MinimumMulticastSeparationTime { get; set; }
        double? MinimumSeparationTime { get; set; }
        bool? MulticastSegmentation { get; }
        double? TimeBr { get; set; }
        double? TimeBuffer { get; set; }
        double? TimeCs { get; set; }
        double? TimeFrIf { get; set; }
        double? TimeoutAr { get; set; }
        double? TimeoutAs { get; set; }
        double? TimeoutBs { get; }
        double? TimeoutCr { get; }
        bool? TransmitCancellation { get; }
        List<IFlexrayArTpConnection> FlexrayArTpConnections { get; }
        List<INPdu> NPdus { get; }

        #endregion
    }
}
