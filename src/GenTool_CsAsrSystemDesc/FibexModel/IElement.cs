/*
 * Base contract for all model elements: a read-only ID plus resolution state, where SetResolved is
 * the only member shown that changes anything.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IElement
	{
		string ID
		{
			get;
		}

		bool Resolved
		{
			get;
		}

		bool Ambiguous
		{
			get;
		}

		void SetResolved();
	}
}
