/*
 * Abstract base for deployments of one service event. The owning parent and the event data element
 * are fixed at construction and exposed read-only, with the parent exposed through IIdentifiable.
 * Identity comes from Identifiable.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal abstract class ServiceEventDeployment : Identifiable, IServiceEventDeployment
    {
        private readonly Identifiable parent;
        private readonly IVariableDataPrototype event_;

        protected ServiceEventDeployment(Identifiable parent, string package, string shortName, string desc, IVariableDataPrototype event_)
            : base(package, shortName, desc)
        {
            this.parent = parent;
            this.event_ = event_;
        }

        public IIdentifiable Parent
        {
            get
            {
                return this.parent;
            }
        }

        public IVariableDataPrototype Event
        {
            get
            {
                return this.event_;
            }
        }
    }
}
