/*
 * An operation of an IServiceInterface whose arguments are created and looked up by a long
 * position rather than by short name. The position is the value GetArgument takes to find an
 * argument.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IClientServerOperation : IIdentifiable
    {

        #region Operations

        IArgumentDataPrototype CreateArgument(
            long position,
            string shortName,
            string desc,
            IAutosarDataType type,
            ArgumentDirection direction);
        IArgumentDataPrototype GetArgument(long position);

        #endregion
        #region Properties

        IServiceInterface Parent { get; }
        List<IArgumentDataPrototype> Arguments { get; }

        #endregion
    }
}
