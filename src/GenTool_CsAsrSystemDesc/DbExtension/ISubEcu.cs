/*
 * Sub-ECU with a settable short name and a nullable TP address.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ISubEcu
	{
		string ShortName
		{
			get;
			set;
		}

		long? TpAddress
		{
			get;
			set;
		}
	}
}
