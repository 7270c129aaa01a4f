/*
 * Base for named objects that register themselves by short name in a shared sorted collection; on
 * a name clash, the first holder stays registered.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal abstract class Identifiable : IIdentifiable
	{
		private readonly ISortedIdentifiables allIdentifiables;
		private IIdentifiable originalIdentifiable;
		private string shortName = "";

		// Public methods

		protected Identifiable(ISortedIdentifiables allIdentifiables)
		{
			this.allIdentifiables = allIdentifiables;
		}

		protected Identifiable(ISortedIdentifiables allIdentifiables, string shortName)
		{
			this.allIdentifiables = allIdentifiables;
			this.shortName = shortName;

			if (this.allIdentifiables.ContainsKey(this.shortName))
			{
				return;
			}

			this.allIdentifiables.Add(this.shortName, this);
		}

		public IIdentifiable OriginalIdentifiable
		{
			get
			{
				return originalIdentifiable;
			}
		}

		public string ShortName
		{
			get
			{
				return shortName;
			}
			// An empty value is ignored. A named object is renamed without touching the
			// collection. An unnamed one registers under a free name; if the name is taken, it
			// stays unnamed and OriginalIdentifiable points to the registered holder.
			set
			{
				if (value == "")
				{
					return;
				}

				if (shortName != "")
				{
					shortName = value;
					return;
				}

				if (!allIdentifiables.ContainsKey(value))
				{
					shortName = value;
					allIdentifiables.Add(shortName, this);
					return;
				}

				originalIdentifiable = allIdentifiables[value];
			}
		}
	}
}
