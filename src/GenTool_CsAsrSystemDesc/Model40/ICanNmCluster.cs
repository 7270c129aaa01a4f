/*
 * Adds CAN-specific Nm cluster settings to INmCluster. Osek is a plain bool, so it always holds a
 * value. Every other property is nullable, which lets an implementation tell a value that was
 * never given apart from an explicit false or zero. Times are doubles, and positions and lengths
 * are longs.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanNmCluster : INmCluster
    {
        #region Properties
        bool Osek { get; set; }
        bool? NmBusloadReductionActive { get; set; }
        long? NmCbvPosition { get; set; }
        bool? NmChannelActive { get; set; }
        double? NmMessageTimeoutTime { get; set; }
        double? NmMsgCycleTime { get; set; }
        double? NmNetworkTimeout { get; set; }
        long? NmNidPosition { get; set; }
        double? NmRemoteSleepIndicationTime { get; set; }
        double? NmRepeatMessageTime { get; set; }
        long? NmUserDataLength { get; set; }
        double? NmWaitBusSleepTime { get; set; }

        #endregion
    }
}
