/*
 * Empty marker over IIdentifiable that lets implementers be told apart by type.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    public interface IFlexrayTpConnection : IIdentifiable {
    }
}
