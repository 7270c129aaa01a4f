/*
 * A data prototype that reports, as read-only flags, whether it has a getter, a notifier and a
 * setter.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IField : IAutosarDataPrototype
    {
        #region Properties

        bool HasGetter { get; }
        bool HasNotifier { get; }
        bool HasSetter { get; }

        #endregion
    }
}
