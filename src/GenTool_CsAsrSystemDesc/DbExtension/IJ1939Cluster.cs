/*
 * Adds nothing to IIdentifiable beyond giving implementers their own type.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    public interface IJ1939Cluster : IIdentifiable {
    }
}
