/*
 * Lists the network management node kinds the model distinguishes.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum NmNodeType
	{
		CanNm,
		OsekNm,
		NmStMgrMaster,
		NmStMgrSlave,
		NmStMgrNoSleep,
		NmRalretorBMaster,
		NmRalretorBSlave15,
		NmRalretorBSlave30,
		NmRalretorCMaster,
		NmRalretorCSlave,
	}
}
