/*
 * Declares nothing beyond what IIdentifiable already requires of implementers.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    public interface ISignalIPdu : IIdentifiable {
    }
}
