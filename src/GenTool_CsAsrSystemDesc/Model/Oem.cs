/*
 * Lists the manufacturers the model can tell apart.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum Oem
	{
		Ixvivan,
		Daimler,
		Ralretor,
		Ford,
		GM,
		Selrodex,
		Telbevo,
		TorronixAb,
	}
}
