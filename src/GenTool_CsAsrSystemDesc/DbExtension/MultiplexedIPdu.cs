/*
 * A multiplexed I-PDU object that only passes its collection and short name to Identifiable.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class MultiplexedIPdu : Identifiable, IMultiplexedIPdu
	{
		#region --- publics ---

        public MultiplexedIPdu(ISortedIdentifiables allMultiplexedIPdus, String shortName)
            : base(allMultiplexedIPdus, shortName)
		{
		}

		#endregion
	}
}
