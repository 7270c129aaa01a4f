/*
 * Reference object that exposes only the data prototype it points at.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICompositionDataPrototypeRef : IArObject
    {
        #region Properties

        IDataPrototype TargetDataPrototype { get; }

        #endregion
    }
}
