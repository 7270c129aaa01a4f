/*
 * Read-only versus read-write access.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum AccessRights
	{
		ReadOnly,
		ReadWrite,
	}
}
