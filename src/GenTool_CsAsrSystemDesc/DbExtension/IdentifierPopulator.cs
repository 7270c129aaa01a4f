/*
 * Base class for populators of named objects: a subclass exposes the object it fills, and
 * SHORT-NAME children go to a ShortNamePopulator bound to this populator.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	/// <summary>
	/// A populator for an Identifier.
	/// 
	/// </summary>
	internal abstract class IdentifierPopulator : DataPopulator
	{
		private const string SHORT_NAME = "SHORT-NAME";

		// Public methods

		public abstract IIdentifiable CurrentIdentifiable { get; set; }

		//  Overridden methods

		public override DataPopulator GetDataPopulator(string element)
		{
			// While no object is set, every child element, SHORT-NAME included, gets null instead
			// of a populator.
			if (CurrentIdentifiable == null)
			{
				return null;
			}

			if (element == SHORT_NAME)
			{
				return new ShortNamePopulator(this);
			}

			return base.GetDataPopulator(element);
		}
	}
}
