/*
 * A FlexRay ArTp node with a read-only Tp address and a settable cycle time. It keeps a list of
 * communication connectors that AddConnector extends one at a time and ContainsConnector checks.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IFlexrayArTpNode : IIdentifiable, IExtractable
    {

        #region Operations

        void AddConnector(ICommunicationConnector connector);
        bool ContainsConnector(ICommunicationConnector connector);

        #endregion

        #region Properties

        IFlexrayArTpConfig Parent { get; }
        ITpAddress TpAddress { get; }
        double? CycleTimeMainFunction { get; set; }
        List<ICommunicationConnector> Connectors { get; }
        #endregion
    }
}
