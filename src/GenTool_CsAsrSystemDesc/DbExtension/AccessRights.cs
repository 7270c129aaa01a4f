/*
 * Two-value choice between read-only and read-write access, used by IIPduTiming.AccessRights.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public enum AccessRights
	{
		ReadOnly,
		ReadWrite
	}
}
