/*
 * Builds a service interface out of named events, fields and methods, plus a list of namespaces.
 * Each member kind lives in its own sorted dictionary keyed by short name, so an event and a field
 * may share a name while two events may not. Create methods build the member with this interface
 * as parent and the interface's Package, store it and return it; Get methods look it up; the list
 * properties copy members out in key order.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class ServiceInterface : PortInterface, IServiceInterface
    {
        private readonly SortedDictionary<string, VariableDataPrototype> allEvents = new SortedDictionary<string, VariableDataPrototype>();
        private readonly SortedDictionary<string, Field> allFields = new SortedDictionary<string, Field>();
        private readonly SortedDictionary<string, ClientServerOperation> allMethods = new SortedDictionary<string, ClientServerOperation>();
        private readonly List<SymbolProps> allNamespaces = new List<SymbolProps>();
        public ServiceInterface(string package, string shortName, string desc) : base(package, shortName, desc, null)
        {
        }
        /// <summary>
        /// Returns null when an event with this short name already exists, leaving the first one in
        /// place, so callers must check the result before using it.
        /// </summary>
        public IVariableDataPrototype CreateEvent(string shortName, string desc, IAutosarDataType type)
        {
            if (allEvents.ContainsKey(shortName))
            {
                return null;
            }
            // The event is given the interface's own Package rather than one chosen by the caller.
            VariableDataPrototype vdp = new VariableDataPrototype(this, Package, shortName, desc, null, null, null, type);
            allEvents.Add(shortName, vdp);
            return vdp;
        }
        /// <summary>
        /// TryGetValue leaves result null on a miss, so an unknown name yields null rather than an
        /// exception.
        /// </summary>
        public IVariableDataPrototype GetEvent(string shortName)
        {
            VariableDataPrototype result = null;
            allEvents.TryGetValue(shortName, out result);
            return result;
        }
        public List<IVariableDataPrototype> Events
        {
            get
            {
                List<IVariableDataPrototype> all = new List<IVariableDataPrototype>();
                foreach(KeyValuePair<string, VariableDataPrototype> kvp in allEvents)
                {
                    all.Add(kvp.Value);
                }
                return all;
            }
        }
        /// <summary>
        /// Same duplicate rule as CreateEvent; the getter, notifier and setter flags are passed to
        /// the Field unchanged.
        /// </summary>
        public IField CreateField(string shortName, string desc, IAutosarDataType type, bool hasGetter, bool hasNotifier, bool hasSetter)
        {
            if (allFields.ContainsKey(shortName))
            {
                return null;
            }
            Field fld = new Field(this, Package, shortName, desc, type, hasGetter, hasNotifier, hasSetter);
            allFields.Add(shortName, fld);
            return fld;
        }
        public IField GetField(string shortName)
        {
            Field result = null;
            allFields.TryGetValue(shortName, out result);
            return result;
        }
        public List<IField> Fields
        {
            get
            {
                List<IField> all = new List<IField>();
                foreach (KeyValuePair<string, Field> kvp in allFields)
                {
                    all.Add(kvp.Value);
                }
                return all;
            }
        }
        /// <summary>
        /// Returns null for a duplicate name; the new operation takes only a name and description
        /// here.
        /// </summary>
        public IClientServerOperation CreateMethod(string shortName, string desc)
        {
            if (allMethods.ContainsKey(shortName))
            {
                return null;
            }
            ClientServerOperation cso = new ClientServerOperation(this, Package, shortName, desc);
            allMethods.Add(shortName, cso);
            return cso;
        }
        public IClientServerOperation GetMethod(string shortName)
        {
            ClientServerOperation result = null;
            allMethods.TryGetValue(shortName, out result);
            return result;
        }
        public List<IClientServerOperation> Methods
        {
            get
            {
                List<IClientServerOperation> all = new List<IClientServerOperation>();
                foreach(KeyValuePair<string, ClientServerOperation> kvp in allMethods)
                {
                    all.Add(kvp.Value);
                }
                return all;
            }
        }
        /// <summary>
        /// Unlike the other Create methods this neither checks for duplicates nor attaches the
        /// interface as parent; the caller supplies the package, and each call appends one more
        /// entry in call order.
        /// </summary>
        public ISymbolProps CreateNamespace(string package, string shortName)
        {
            SymbolProps sp = new SymbolProps(package, shortName);
            allNamespaces.Add(sp);
            return sp;
        }
        public List<ISymbolProps> Namespaces
        {
            get
            {
                List<ISymbolProps> all = new List<ISymbolProps>();
                foreach(SymbolProps sp in allNamespaces)
                {
                    all.Add(sp);
                }
                return all;
            }
        }
    }
}
