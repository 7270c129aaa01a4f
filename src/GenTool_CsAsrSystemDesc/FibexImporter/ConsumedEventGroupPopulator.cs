/*
 * Resolves one consumed event group inside a given consumed service instance and links it to an
 * event group. The ID attribute selects the group by its identifier and marks it resolved.
 * GetDataPopulator returns nothing until that happens. After that, it hands EVENT-GROUP-REF to a
 * nested populator, which looks up its ID-REF attribute through the SystemManager.
 */
#region
using GenTool_CsAsrSystemDesc.FibexModel;
#endregion

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class ConsumedEventGroupPopulator : ElementPopulator
	{
		#region Constants

		private const string EVENT_GROUP_REF = "EVENT-GROUP-REF";

		#endregion

		private readonly IConsumedServiceInstance currentConsumedServiceInstance;

		private IConsumedEventGroup currentConsumedEventGroup;

		private readonly SystemManager systemManager;

		public ConsumedEventGroupPopulator(IConsumedServiceInstance currentConsumedServiceInstance, SystemManager systemManager)
		{
			this.currentConsumedServiceInstance = currentConsumedServiceInstance;
			this.systemManager = systemManager;
		}

		#region Properties

		public override string AttributeValue
		{
			set
			{
				// An ID selects the group that every later child element writes to. Other
				// attributes reach the base setter only when a service instance was supplied.
				if ( attribute == ID )
				{
					currentConsumedEventGroup = currentConsumedServiceInstance.GetConsumedEventGroup(value);
					currentConsumedEventGroup.SetResolved();
				}
				else if ( currentConsumedServiceInstance != null )
				{
					base.AttributeValue = value;
				}
			}
		}

                #endregion

		#region Methods

		public override DataPopulator GetDataPopulator(string element)
		{
			// Null until the ID attribute has been seen, so child elements that arrive before it
			// get no populator.
			if ( currentConsumedEventGroup == null )
			{
				return null;
			}

			if ( element == EVENT_GROUP_REF )
			{
				return new EventGroupRefPopulator(currentConsumedEventGroup, systemManager);
			}

			return base.GetDataPopulator(element);
		}

		#endregion

		#region Nested type: EventGroupRefPopulator

		private class EventGroupRefPopulator : PropertyPopulator
		{
			private readonly IConsumedEventGroup currentConsumedEventGroup;

			private readonly SystemManager systemManager;

			public EventGroupRefPopulator(IConsumedEventGroup currentConsumedEventGroup, SystemManager systemManager)
			{
				this.currentConsumedEventGroup = currentConsumedEventGroup;
				this.systemManager = systemManager;
			}

			public override string AttributeValue
			{
				set
				{
					// Only ID-REF is resolved here. The looked-up event group is a single
					// assignment, so a second reference replaces the first.
					if ( attribute == ID_REF )
					{
						currentConsumedEventGroup.EventGroup = systemManager.GetEventGroup(value);
						return;
					}

					base.AttributeValue = value;
				}
			}
		}

		#endregion
	}
}
