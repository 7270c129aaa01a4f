
/*
 * SOME/IP deployment of a field, owning at most one getter method, one notifier event and one
 * setter method. Each is built by its Create method with this field as parent and this field's
 * Package.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    class SomeipField : ServiceFieldDeployment, ISomeipField
    {
        public SomeipField(ServiceInterfaceDeployment parent, string package, string shortName, string desc, IField field)
            : base(parent, package, shortName, desc, field)
        {
        }

        /// <summary>
        /// Each slot stays null until its Create method runs, so the matching property returns null
        /// before that.
        /// </summary>
        private SomeipMethod get;
        private SomeipEvent notifier;
        private SomeipMethod set;

        public ISomeipMethod CreateGet(string shortName, string desc, IClientServerOperation method, long? methodId,
            TransportLayerProtocol? transportProtocol)
        {
            // A second CreateGet returns null and leaves the first getter in place; CreateNotifier
            // and CreateSet follow the same rule for their own slots.
            if (get != null)
            {
                return null;
            }
            get = new SomeipMethod(this, Package, shortName, desc, method, methodId, transportProtocol);
            return get;
        }

        public ISomeipMethod Get
        {
            // Inside this accessor, get names the private field.
            get { return get; }
        }

        public ISomeipEvent CreateNotifier(string shortName, string desc, IVariableDataPrototype event_, long? eventId,
            TransportLayerProtocol? transportProtocol)
        {
            if (notifier != null)
            {
                return null;
            }
            notifier = new SomeipEvent(this, Package, shortName, desc, event_, eventId, transportProtocol);
            return notifier;
        }

        public ISomeipEvent Notifier
        {
            get { return notifier; }
        }

        public ISomeipMethod CreateSet(string shortName, string desc, IClientServerOperation method, long? methodId,
            TransportLayerProtocol? transportProtocol)
        {
            if (set != null)
            {
                return null;
            }
            set = new SomeipMethod(this, Package, shortName, desc, method, methodId, transportProtocol);
            return set;
        }

        public ISomeipMethod Set
        {
            get { return set; }
        }
    }
}
