/*
 * A LIN configuration entry that exposes its raw byte values as a long array.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDataDumpEntry : ILinConfigurationEntry
    {
        #region Properties

        long[] ByteValues { get; }

        #endregion
    }
}
