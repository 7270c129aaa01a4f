/*
 * Base for the primitive data types, giving each one its computation method.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IPrimitiveType : IIdentifiable, IExtractable
	{
		ICompuMethod CompuMethod { get; }
	}
}
