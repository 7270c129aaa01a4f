/*
 * An identifiable data prototype with an identifiable parent and optional calibration access,
 * constraint and implementation policy, all read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDataPrototype : IIdentifiable
    {
        #region Properties

        IIdentifiable Parent { get; }
        SwCalibrationAccess? SwCalibrationAccess { get; }
        IDataConstr DataConstr { get; }
        SwImplPolicy? SwImplPolicy { get; }

        #endregion
    }
}
