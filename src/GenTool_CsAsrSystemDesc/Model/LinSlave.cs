/*
 * LIN slave controller with a fixed configured NAD and protocol version. It also has an optional,
 * settable initial NAD, supplier ID and function ID, and at most one LIN error response.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class LinSlave : CommunicationController, ILinSlave
	{
		public LinSlave( EcuInstance parent, String package, String shortName, String desc, Int64 configuredNAD, String protocolVersion )
			: base( parent, package, shortName, desc )
		{
			this.configuredNAD = configuredNAD;
			this.protocolVersion = protocolVersion;
		}

		public Int64 ConfiguredNAD
		{
			get { return configuredNAD; }
		}

		public String ProtocolVersion
		{
			get { return protocolVersion; }
		}

		public Int64? InitialNAD
		{
			get { return initialNAD; }
			set { initialNAD = value; }
		}

		public Int64? SupplierID
		{
			get { return supplierID; }
			set { supplierID = value; }
		}

		public Int64? FunctionID
		{
			get { return functionID; }
			set { functionID = value; }
		}

		public ILinErrorResponse CreateLinErrorResponse( ILinFrameTriggering frameTriggering, Int64 responseErrorPosition )
		{
			// The first error response stays. A second call returns null and ignores its frame
			// triggering and position, and no member here can clear the response.
			if ( linErrorResponse != null )
				return null; // it already exists

			linErrorResponse = new LinErrorResponse( frameTriggering, responseErrorPosition );

			return linErrorResponse;
		}

		public ILinErrorResponse LinErrorResponse
		{
			get { return linErrorResponse; }
		}

		// not null
		private readonly Int64 configuredNAD;
		// not null
		private readonly String protocolVersion;

		/// <summary>
		/// These stay null until set and can be set back to null.
		/// </summary>
		private Int64? initialNAD = null;
		private Int64? supplierID = null;
		private Int64? functionID = null;

		// this is set by method CreateLinErrorResponse
		private LinErrorResponse linErrorResponse = null;
	}
}
