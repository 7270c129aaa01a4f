/*
 * A LIN configuration entry whose byte, ID, invert, mask and new NAD values are read-only longs.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IConditionalChangeNAD : ILinConfigurationEntry
    {
        #region Properties
        long Byte { get; }
        long ID { get; }
        long Invert { get; }
        long Mask { get; }
        long NewNAD { get; }
        #endregion
    }
}
