/*
 * A primitive boolean type whose invalid value is optional; null means none is defined.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IBooleanType : IPrimitiveType, IIdentifiable, IExtractable
	{
		bool? InvalidValue
		{
			get;
		}
    }
}
