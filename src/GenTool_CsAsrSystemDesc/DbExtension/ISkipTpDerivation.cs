/*
 * Refers to one CAN cluster through a single settable property.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ISkipTpDerivation
	{
		ICanCluster CanCluster
		{
			get;
			set;
		}
	}
}
