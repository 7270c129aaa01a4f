/*
 * Models the dynamic part of a multiplexed I-PDU as a set of alternatives, each a signal I-PDU
 * picked by its selector field code.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Signal-To-I-PDU Mapping > Multiplexed I-PDU > DynamicPart
	/// </summary>
	public interface IDynamicPart : IMultiplexedPart
	{
		IDynamicPartAlternative CreateDynamicPartAlternative(ISignalIPdu iPdu, bool initialDynamicPart, long selectorFieldCode);
		/// <summary>
		/// An alternative can be found either by its selector field code or by the short name of
		/// its I-PDU.
		/// </summary>
		IDynamicPartAlternative GetDynamicPartAlternative(long selectorFieldCode);
		IDynamicPartAlternative GetDynamicPartAlternative(string ipduShortName);
		IDynamicPartAlternative InitialDynamicPartAlternative { get; }
		List<IDynamicPartAlternative> DynamicPartAlternatives { get; }
	}
}
