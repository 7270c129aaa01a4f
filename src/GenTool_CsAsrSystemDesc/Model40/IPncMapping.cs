/*
 * Declares a PNC mapping with a read-only identifier and a settable name. It also holds lists of
 * signal I-PDU groups and requesting connectors, each added one at a time.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IPncMapping

    public interface IPncMapping : IArObject, IExtractable
    {
        Int64 PncIdentifier { get; }

        String PncName { get; set; }

        void AddPncGroup(IISignalIPduGroup pncGroup);

        List<IISignalIPduGroup> PncGroups { get; }

        void AddPncRequester(ICommunicationConnector pncRequester);

        List<ICommunicationConnector> PncRequesters { get; }
    }

    #endregion IPncMapping
}
