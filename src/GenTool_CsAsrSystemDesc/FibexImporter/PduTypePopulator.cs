/*
 * Sets the PduType of the PDU given to the constructor from the text of a PDU-type element, which
 * can take one of eleven spellings. Each spelling is tested in turn, and the first exact match
 * assigns the type and returns. Text that matches none of them leaves the PDU's type as it was.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class PduTypePopulator: PropertyPopulator
	{
	    /// <summary>
	    /// Spellings are compared whole and case-sensitively. The DIAG values use hyphens while the
	    /// XCP values use underscores, and the text must match each form exactly.
	    /// </summary>
	    private const string PDU_TYPE__APPLICATION		= "APPLICATION";
	    private const string PDU_TYPE__BAP			= "BAP";
	    private const string PDU_TYPE__DIAG_REQUEST	= "DIAG-REQUEST";
	    private const string PDU_TYPE__DIAG_RESPONSE	= "DIAG-RESPONSE";
	    private const string PDU_TYPE__DIAG_STATE		= "DIAG-STATE";
	    private const string PDU_TYPE__NM			= "NM";
	    private const string PDU_TYPE__OTHER		= "OTHER";
	    private const string PDU_TYPE__SERVICE		= "SERVICE";
	    private const string PDU_TYPE__TPL			= "TPL";
	    private const string PDU_TYPE__XCP_PRE_CONFIGURED	= "XCP_PRE_CONFIGURED";
	    private const string PDU_TYPE__XCP_RUNTIME_CONFIGURED = "XCP_RUNTIME_CONFIGURED";
	    
	    /// <summary>
	    /// Must be non-null once a spelling matches, since it is written without a check.
	    /// </summary>
	    private readonly IPdu currentPdu;
	    
	    
	    public PduTypePopulator( IPdu currentPdu )
	    {
	        this.currentPdu = currentPdu;
	    }
	    
	    
	    /// <summary>
	    /// Each recognised value overwrites PduType, so if the setter runs more than once, the last
	    /// recognised text wins.
	    /// </summary>
	    public override string ElementValue
	    {
	        set
	        {
	            if ( value == PDU_TYPE__APPLICATION )
	            {
	                currentPdu.PduType = PduType.Application;
	                return;
	            }
	            if ( value == PDU_TYPE__BAP )
	            {
	                currentPdu.PduType = PduType.Bap;
	                return;
	            }
	            if ( value == PDU_TYPE__DIAG_REQUEST )
	            {
	                currentPdu.PduType = PduType.DiagRequest;
	                return;
	            }
	            if ( value == PDU_TYPE__DIAG_RESPONSE )
	            {
	                currentPdu.PduType = PduType.DiagResponse;
	                return;
	            }
	            if ( value == PDU_TYPE__DIAG_STATE )
	            {
	                currentPdu.PduType = PduType.DiagState;
	                return;
	            }
	            if ( value == PDU_TYPE__NM )
	            {
	                currentPdu.PduType = PduType.Nm;
	                return;
	            }
	            if ( value == PDU_TYPE__OTHER )
	            {
	                currentPdu.PduType = PduType.Other;
	                return;
	            }
	            if ( value == PDU_TYPE__SERVICE )
	            {
	                currentPdu.PduType = PduType.Service;
	                return;
	            }
	            if ( value == PDU_TYPE__TPL )
	            {
	                currentPdu.PduType = PduType.Tpl;
	                return;	    
	            }
	            if ( value == PDU_TYPE__XCP_PRE_CONFIGURED )
	            {
	                currentPdu.PduType = PduType.XcpPreConfigured;
	                return;
	            }
	            // This is the last test, so unmatched text falls out of the setter with the PDU
	            // unchanged.
	            if ( value == PDU_TYPE__XCP_RUNTIME_CONFIGURED )
	            {
	                currentPdu.PduType = PduType.XcpRuntimeConfigured;
	                return;
	            }
	        }
	    }
	}
}
