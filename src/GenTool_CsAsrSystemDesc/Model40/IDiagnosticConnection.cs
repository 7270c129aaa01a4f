/*
 * A diagnostic connection with one physical request and one response as settable Tp connections.
 * It also holds two lists, functional requests and periodic Uudt response triggerings, and each
 * list has an Add call that takes one item at a time.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDiagnosticConnection : IIdentifiable, IExtractable
    {
        #region Operations

        void AddFunctionalRequest(ITpConnection functionalRequest);
        void AddPeriodicResponseUudt(IPduTriggering periodicResponseUudt);

        #endregion
        #region Properties

        DcmProtocolType? ProtocolType { get; set; }
        ITpConnection PhysicalRequest { get; set; }
        ITpConnection Response { get; set; }
        bool Hidden { get; set; }
        List<ITpConnection> FunctionalRequests { get; }
        List<IPduTriggering> PeriodicResponseUudts { get; }

        #endregion
    }
}
