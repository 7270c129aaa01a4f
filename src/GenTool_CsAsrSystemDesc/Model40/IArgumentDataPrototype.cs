/*
 * A data prototype used as an argument with a fixed direction.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IArgumentDataPrototype : IAutosarDataPrototype, IDataPrototype, IIdentifiable, IReferrable, IArObject
	{
		ArgumentDirection Direction { get; }
	}
}
