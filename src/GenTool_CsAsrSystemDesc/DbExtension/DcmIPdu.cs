/*
 * A DCM I-PDU object that only passes its collection and short name to the Identifiable base.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class DcmIPdu : Identifiable, IDcmIPdu
	{
		#region --- publics ---

        public DcmIPdu(ISortedIdentifiables allDcmIPdus, String shortName)
            : base(allDcmIPdus, shortName)
		{
		}

		#endregion
	}
}
