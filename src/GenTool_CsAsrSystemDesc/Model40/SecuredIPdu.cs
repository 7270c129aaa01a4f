/*
 * Models a secured I-PDU as the base PDU plus a payload triggering and freshness and
 * authentication settings. Every property is an independent mutable field, and none is checked
 * against or derived from another or from the PDU length. The nullable values stay null until set,
 * and the freshness algorithm starts as an empty string.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// A secured IPdu (PDU type: SECURED_I_PDU)
	/// </summary>
	internal class SecuredIPdu : IPdu_, ISecuredIPdu
	{
		/// <summary>
		/// Starts null and is changed only through the Payload setter.
		/// </summary>
		private IPduTriggering payload;

		/// <summary>
		/// Null means the value is not configured; the setter stores any value, including
		/// negatives, without checks.
		/// </summary>
		private Nullable<long> authInfoTxLength = null;

		private Nullable<long> dataId = null;

		private Nullable<long> freshnessCounterSyncAttempts = null;

		private Nullable<long> freshnessValueId = null;

		private Nullable<long> freshnessValueLength = null;

		private Nullable<long> freshnessValueTxLength = null;

		/// <summary>
		/// Defaults to an empty string rather than null, unlike the numeric settings.
		/// </summary>
		private string freshnessAlgorithm = "";

		public SecuredIPdu(string package, string shortName, string suffix, string desc, long length) : base(package, shortName, suffix, desc, length)
		{
		}

		/// <!-- method implementation ISecuredIPdu -->
		public IPduTriggering Payload
		{
			get
			{
				return payload;
			}
			set
			{
				payload = value;
			}
		}

		/// <!-- method implementation ISecuredIPdu -->
		public Nullable<long> AuthInfoTxLength
		{
			get
			{
				return authInfoTxLength;
			}
			set
			{
				authInfoTxLength = value;
			}
		}

		/// <!-- method implementation ISecuredIPdu -->
		public Nullable<long> DataId
		{
			get
			{
				return dataId;
			}
			set
			{
				dataId = value;
			}
		}
		/// <!-- method implementation ISecuredIPdu -->
		public Nullable<long> FreshnessCounterSyncAttempts
		{
			get
			{
				return freshnessCounterSyncAttempts;
			}
			set
			{
				freshnessCounterSyncAttempts = value;
			}
		}

		/// <!-- method implementation ISecuredIPdu -->
		public Nullable<long> FreshnessValueId
		{
			get
			{
				return freshnessValueId;
			}
			set
			{
				freshnessValueId = value;
			}
		}

		/// <!-- method implementation ISecuredIPdu -->
		public Nullable<long> FreshnessValueLength
		{
			get
			{
				return freshnessValueLength;
			}
			set
			{
				freshnessValueLength = value;
			}
		}

		/// <!-- method implementation ISecuredIPdu -->
		public Nullable<long> FreshnessValueTxLength
		{
			get
			{
				return freshnessValueTxLength;
			}
			set
			{
				freshnessValueTxLength = value;
			}
		}

		/// <!-- method implementation ISecuredIPdu -->
		public string FreshnessAlgorithm
		{
			get
			{
				return freshnessAlgorithm;
			}
			set
			{
				freshnessAlgorithm = value;
			}
		}
	}
}
