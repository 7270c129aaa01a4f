/*
 * Passes the LIN slave protocol version, configuredNAD, function, supplier and variant IDs
 * straight to LinSlaveContent and adds no state of its own.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	internal class LinSlaveConditional : LinSlaveContent, ILinSlaveConditional
	{
		public LinSlaveConditional(string protocolVersion, 
			long configuredNAD, 
			long functionID, 
			long supplierID, 
			long variantID)
			:base( protocolVersion, 
			configuredNAD, 
			functionID, 
			supplierID, 
			variantID)
		{

		}
	}
}
