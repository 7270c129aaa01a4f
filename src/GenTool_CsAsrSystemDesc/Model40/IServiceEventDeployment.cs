/*
 * Declares a named deployment of one event, a variable data prototype, under a parent typed only
 * as IIdentifiable.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IServiceEventDeployment

    public interface IServiceEventDeployment : IIdentifiable, IReferrable, IArObject
    {
        IIdentifiable Parent { get; }

        IVariableDataPrototype Event { get; }
    }

    #endregion IServiceEventDeployment
}
