using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// A NPdu is an I-PDU with only node internal relevance. A NPdu does not
	/// have a representation on the bus protocol.
	/// </summary>
	internal class NPdu : IPdu_, INPdu
	{
		/// <summary>
		/// All three transport settings start null and accept any value; length and identity are
		/// handled by the base.
		/// </summary>
		private Nullable<long> tpFcFrameId = null;

		private Nullable<long> tpBs = null;

		private Nullable<Double> tpSTmin = null;

		public NPdu(string package, string shortName, string suffix, string desc, long length) : base(package, shortName, suffix, desc, length)
		{
		}

		/// <!-- method implementation INPdu -->
		public Nullable<long> TpFcFrameId
		{
			get
			{
				return tpFcFrameId;
			}
			set
			{
				tpFcFrameId = value;
			}
		}

		/// <!-- method implementation INPdu -->
		public Nullable<long> TpBs
		{
			get
			{
				return tpBs;
			}
			set
			{
				tpBs = value;
			}
		}

		/// <!-- method implementation INPdu -->
		public Nullable<Double> TpSTmin
		{
			get
			{
				return tpSTmin;
			}
			set
			{
				tpSTmin = value;
			}
		}
	}
}
