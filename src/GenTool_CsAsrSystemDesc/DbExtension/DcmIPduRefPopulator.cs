/*
 * Resolves a DCM I-PDU name through the system manager and stores the result on a CAN or LIN TP
 * connection. The isDataPduRef flag decides whether it is stored as the data PDU or the
 * flow-control PDU. Each constructor sets one connection kind and leaves the other field null, so
 * only two of the four branches below can ever match.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class DcmIPduRefPopulator : DataPopulator
	{
		#region --- publics ---

        public DcmIPduRefPopulator(ICanTpConnection currentCanTpConnection, bool isDataPduRef, ISystemManager systemManager)
		{
			this.currentCanTpConnection = currentCanTpConnection;
			this.isDataPduRef = isDataPduRef;
            this.systemManager = systemManager;
		}

        public DcmIPduRefPopulator(ILinTpConnection currentLinTpConnection, bool isDataPduRef, ISystemManager systemManager)
		{
			this.currentLinTpConnection = currentLinTpConnection;
			this.isDataPduRef = isDataPduRef;
            this.systemManager = systemManager;
		}

		/// <summary>
		/// Exactly one branch runs per value. For example, when built with a LIN connection and
		/// isDataPduRef false, only the last branch fires and FlowControlPdu gets whatever
		/// GetDcmIPdu returns for that name.
		/// </summary>
		public override String ElementValue
		{
		    set 
		    { 
		        if (this.currentCanTpConnection != null && this.isDataPduRef) 
		        { 
		            this.currentCanTpConnection.DataPdu = this.systemManager.GetDcmIPdu(value);
		    	} 

		        if (this.currentCanTpConnection != null && !this.isDataPduRef) 
		        { 
		            this.currentCanTpConnection.FlowControlPdu = this.systemManager.GetDcmIPdu(value);
		        } 

		        if (this.currentLinTpConnection != null && this.isDataPduRef) 
		        { 
		            this.currentLinTpConnection.DataPdu = this.systemManager.GetDcmIPdu(value);
		        } 

		        if (this.currentLinTpConnection != null && !this.isDataPduRef) 
		        { 
		            this.currentLinTpConnection.FlowControlPdu = this.systemManager.GetDcmIPdu(value);
		        } 
		    }
		}

		#endregion

		#region --- privates ---

        private readonly ICanTpConnection currentCanTpConnection;
        private readonly ILinTpConnection currentLinTpConnection;
        private readonly ISystemManager systemManager;
		/// <summary>
		/// Both constructors overwrite this default.
		/// </summary>
		private readonly bool isDataPduRef = true;

		#endregion

	}
}
