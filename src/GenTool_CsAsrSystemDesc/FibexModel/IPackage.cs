/*
 * A named package that can sit inside another package through a settable parent link.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IPackage : INamedElement
	{
		IPackage ParentPackage
		{
			get;
			set;
		}
	}
}
