/*
 * Holds a J1939 transport-protocol parameter group: the direct N-PDU, the parameter group number
 * and the TP-SDU I-PDU, all fixed at construction. It is not Identifiable and has no name or
 * package, so only ECU registration, forwarded to its own Extractable, can change after creation.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>J1939 TP PG</summary>

	internal class J1939TpPg : IJ1939TpPg, IExtractable
	{
		private readonly Extractable extractable;
		private readonly INPdu directPdu;
		private readonly long pgn;
		private readonly IIPdu tpSdu;

		public J1939TpPg(INPdu directPdu, long pgn, IIPdu tpSdu)
		{
			extractable = new Extractable();
			this.directPdu = directPdu;
			this.pgn       = pgn;
			this.tpSdu     = tpSdu;
		}

		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);
		}

		public List<IEcuInstance> RegisteredEcus { get { return extractable.RegisteredEcus; } }


		public INPdu DirectPdu{ get { return directPdu; } }
		public long PGN { get { return pgn; } }
		public IIPdu TpSdu { get { return tpSdu; } }
	}
#pragma warning restore 1591
}
