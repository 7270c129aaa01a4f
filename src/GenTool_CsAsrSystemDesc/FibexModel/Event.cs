/*
 * Models an event of a service interface that carries an optional method identifier and its input
 * parameters. Input parameters are created on demand by id and cached, so repeated lookups return
 * the same object.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class Event : NamedElement, IEvent
    {
        /// <summary>
        /// Fixed at construction; Parent exposes it read-only through the interface type.
        /// </summary>
        private readonly ServiceInterface   parent;
        long? methodIdentifier                    = null;
        readonly Dictionary<string, InputParameter> allInputParameters = new Dictionary<string, InputParameter>();

        public Event(ServiceInterface parent, string id) : base(id)
        {
            this.parent = parent;
        }

        public IServiceInterface Parent
        {
            get { return parent; }
        }

        public long? MethodIdentifier
        {
            get { return methodIdentifier; }
            set { methodIdentifier = value; }
        }

        /// <summary>
        /// Get-or-create: a miss builds an InputParameter owned by this event. InputParameters
        /// lists them in the dictionary's enumeration order.
        /// </summary>
        public IInputParameter GetInputParameter(string id)
        {
            InputParameter inputParameter;
            if (allInputParameters.TryGetValue(id, out inputParameter))
            {
                return inputParameter;
            }
            inputParameter = new InputParameter(this, id);
            allInputParameters.Add(id, inputParameter);
            return inputParameter;
        }

        public List<IInputParameter> InputParameters
        {
            get
            {
                List<IInputParameter> theList = new List<IInputParameter>();
                foreach (KeyValuePair<string, InputParameter> elem in allInputParameters)
                {
                    theList.Add(elem.Value);
                }
                return theList;
            }
        }
    }
}
