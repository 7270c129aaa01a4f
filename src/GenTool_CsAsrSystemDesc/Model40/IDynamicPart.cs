/*
 * A multiplexed part holding alternatives, each of which ties an I-signal I-PDU to a selector
 * field code. Alternatives can be fetched by selector code or by I-PDU short name.
 * InitialDynamicPartAlternative exposes one of them, and creation takes an initialDynamicPart flag
 * that IDynamicPartAlternative also carries as a settable property.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDynamicPart : IMultiplexedPart
    {
        #region Operations

        IDynamicPartAlternative CreateDynamicPartAlternative(
            IISignalIPdu iPdu,
            bool initialDynamicPart,
            long selectorFieldCode);
        IDynamicPartAlternative GetDynamicPartAlternative(long selectorFieldCode);
        IDynamicPartAlternative GetDynamicPartAlternative(string ipduShortName);

        #endregion

        #region Properties

        IDynamicPartAlternative InitialDynamicPartAlternative { get; }
        List<IDynamicPartAlternative> DynamicPartAlternatives { get; }

        #endregion
    }
}
