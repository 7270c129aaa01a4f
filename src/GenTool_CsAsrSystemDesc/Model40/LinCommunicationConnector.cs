/*
 * LIN connector of an ECU that adds only an initial NAD, fixed when the connector is constructed.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// Portions of the CommunicationConnector for LIN.
	/// </summary>
	internal class LinCommunicationConnector : CommunicationConnector, ILinCommunicationConnector
	{
		/// <summary>
		/// The constructor always overwrites this 0, so a null argument leaves InitialNAD null, not
		/// 0.
		/// </summary>
		private readonly Nullable<long> initialNAD = new Nullable<long>(0);

		public LinCommunicationConnector(EcuInstance parent, string package, string shortName, string desc, ICommunicationController commController, Nullable<long> initialNAD)
			: base(parent, package, shortName, desc, commController)
		{
			this.initialNAD = initialNAD;
		}

		/// <!-- method implementation ILinCommunicationConnector -->
		public Nullable<long> InitialNAD
		{
			get
			{
				return initialNAD;
			}
		}
	}
}
