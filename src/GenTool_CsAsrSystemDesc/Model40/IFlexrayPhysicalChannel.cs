namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayPhysicalChannel
     * 
     * Specializations of:
     *   PhysicalChannel
     * 
     * Super Classes:
     *   PhysicalChannel
     */
    public interface IFlexrayPhysicalChannel: IPhysicalChannel, IIdentifiable, IReferrable, IArObject
    {
        /// <summary>
        /// This is a non-nullable enum, so every channel always reports a channel name.
        /// </summary>
        FlexrayChannelName ChannelName { get; }
    }
}
