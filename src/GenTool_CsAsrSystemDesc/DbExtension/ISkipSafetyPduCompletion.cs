/*
 * Refers to one ECU instance through a single settable property.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ISkipSafetyPduCompletion
	{
		IEcuInstance EcuInstance
		{
			get;
			set;
		}
	}
}
