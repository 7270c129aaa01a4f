using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// A protocol-specific description of an NM cluster for CAN communication. <p>
	/// 
	/// An interface between AUTOSAR network management and CAN NM (such as an OSEK
	/// NM or the future AUTOSAR NM). A CAN NM cluster is special with respect to
	/// the cluster configuration and the communication behavior.</p>
	/// </summary>
	internal class CanNmCluster : NmCluster, ICanNmCluster
	{
		/// <summary>
		/// Osek is a plain bool, so it reads false until set and, unlike the settings below, cannot
		/// express "not given".
		/// </summary>
		private bool osek;

		/// <summary>
		/// Every nullable setting starts as null and stays null until its setter runs, so readers
		/// must handle an unset value. Setters store what they are given, with no range or
		/// consistency checks.
		/// </summary>
		private Nullable<bool> nmBusloadReductionActive = null;

		/// <summary>
		/// Bit positions and the user data length are raw longs; no unit or bound is applied here.
		/// </summary>
		private Nullable<long> nmCbvPosition = null;

		private Nullable<bool> nmChannelActive = null;

		/// <summary>
		/// Time settings are doubles whose unit this class does not fix.
		/// </summary>
		private Nullable<Double> nmMessageTimeoutTime = null;

		private Nullable<Double> nmMsgCycleTime = null;

		private Nullable<Double> nmNetworkTimeout = null;

		private Nullable<long> nmNidPosition = null;

		private Nullable<Double> nmRemoteSleepIndicationTime = null;

		private Nullable<Double> nmRepeatMessageTime = null;

		private Nullable<long> nmUserDataLength = null;

		private Nullable<Double> nmWaitBusSleepTime = null;

		/// <summary>
		/// Identity, the owning NmConfig and the communication cluster go to the base; all CAN
		/// settings start unset.
		/// </summary>
		public CanNmCluster(NmConfig parent, string package, string shortName, string desc, ICommunicationCluster communicationCluster) : base(parent, package, shortName, desc, communicationCluster)
		{
		}

		/// <!-- method implementation ICanNmCluster -->
		public bool Osek
		{
			get
			{
				return osek;
			}
			set
			{
				osek = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<bool> NmBusloadReductionActive
		{
			get
			{
				return nmBusloadReductionActive;
			}
			set
			{
				nmBusloadReductionActive = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<long> NmCbvPosition
		{
			get
			{
				return nmCbvPosition;
			}
			set
			{
				nmCbvPosition = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<bool> NmChannelActive
		{
			get
			{
				return nmChannelActive;
			}
			set
			{
				nmChannelActive = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<Double> NmMessageTimeoutTime
		{
			get
			{
				return nmMessageTimeoutTime;
			}
			set
			{
				nmMessageTimeoutTime = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<Double> NmMsgCycleTime
		{
			get
			{
				return nmMsgCycleTime;
			}
			set
			{
				nmMsgCycleTime = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<Double> NmNetworkTimeout
		{
			get
			{
				return nmNetworkTimeout;
			}
			set
			{
				nmNetworkTimeout = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<long> NmNidPosition
		{
			get
			{
				return nmNidPosition;
			}
			set
			{
				nmNidPosition = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<Double> NmRemoteSleepIndicationTime
		{
			get
			{
				return nmRemoteSleepIndicationTime;
			}
			set
			{
				nmRemoteSleepIndicationTime = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<Double> NmRepeatMessageTime
		{
			get
			{
				return nmRepeatMessageTime;
			}
			set
			{
				nmRepeatMessageTime = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<long> NmUserDataLength
		{
			get
			{
				return nmUserDataLength;
			}
			set
			{
				nmUserDataLength = value;
			}
		}

		/// <!-- method implementation ICanNmCluster -->
		public Nullable<Double> NmWaitBusSleepTime
		{
			get
			{
				return nmWaitBusSleepTime;
			}
			set
			{
				nmWaitBusSleepTime = value;
			}
		}
	}
}
