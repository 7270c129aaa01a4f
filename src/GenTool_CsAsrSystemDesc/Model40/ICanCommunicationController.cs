/*
 * Extends the abstract CAN controller contract with conditional variants: one factory call returns
 * a new variant, and a read-only list property holds the variants.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanCommunicationController : IAbstractCanCommunicationController
    {

        #region Operations

        ICanCommunicationControllerConditional CreateCanCommunicationControllerVariant();

        #endregion
        #region Properties

        List<ICanCommunicationControllerConditional> CanCommunicationControllerVariants { get; }

        #endregion
    }
}
