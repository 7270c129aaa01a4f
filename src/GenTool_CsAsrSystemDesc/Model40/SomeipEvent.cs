/*
 * Adds an optional SOME/IP event ID and transport protocol to a service event deployment. The
 * parent, naming and event data element go to the base class, and both added values are read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
   internal class SomeipEvent : ServiceEventDeployment, ISomeipEvent
   {
	   private readonly long? eventId;
       private readonly TransportLayerProtocol? transportProtocol;
	   

        public long? EventId => eventId;
        public TransportLayerProtocol? TransportProtocol => transportProtocol;

		public SomeipEvent(Identifiable parent,
			string  package,
			string  shortName,
			string  desc,
			IVariableDataPrototype  event_,
			long?  eventId,
			TransportLayerProtocol?  transportProtocol)
			:base( parent,
				package, 
				shortName,
				desc,
				event_)
		{
		this.eventId = eventId;
		this.transportProtocol = transportProtocol;

		}
	}
}
