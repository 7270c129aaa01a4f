/*
 * Pairs an ECU instance with a short name string, both settable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IEcuInstanceName
	{
		IEcuInstance EcuInstance
		{
			get;
			set;
		}

		string ShortName
		{
			get;
			set;
		}
	}
}
