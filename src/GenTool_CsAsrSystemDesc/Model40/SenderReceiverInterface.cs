/*
 * Sender-receiver port interface that owns its data elements and invalidation policies. Each is
 * kept in a sorted dictionary, so the list properties come out in key order. Elements are keyed by
 * their short name. Policies are keyed by makeKey over the element's parent name and its own name,
 * so at most one policy exists per such pair.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class SenderReceiverInterface : PortInterface, ISenderReceiverInterface
    {
        private readonly SortedDictionary<string, VariableDataPrototype> allDataElements = new SortedDictionary<string, VariableDataPrototype>();
        private readonly SortedDictionary<string, InvalidationPolicy> allInvalidationPolicys = new SortedDictionary<string, InvalidationPolicy>();

        public SenderReceiverInterface(string package, string shortName, string desc, bool? isService)
            : base(package, shortName, desc, isService)
        {
        }

        /// <summary>
        /// Returns null on a repeated short name and keeps the first element. A new element gets
        /// this interface as its parent and the interface's package.
        /// </summary>
        public IVariableDataPrototype CreateDataElement(string shortName, string desc,
            SwCalibrationAccess? swCalibrationAccess, IDataConstr dataConstr, SwImplPolicy? swImplPolicy, IAutosarDataType type)
        {
            if (this.allDataElements.TryGetValue(shortName, out VariableDataPrototype item))
                return null;

            item = new VariableDataPrototype(this, this.Package, shortName, desc, swCalibrationAccess, dataConstr, swImplPolicy, type);
            this.allDataElements.Add(shortName, item);
            return item;
        }

        public IVariableDataPrototype GetDataElement(string shortName)
        {
            this.allDataElements.TryGetValue(shortName, out VariableDataPrototype item);
            return item;
        }

        public List<IVariableDataPrototype> DataElements
        {
            get
            {
                List<IVariableDataPrototype> outList = new List<IVariableDataPrototype>();
                foreach (var item in this.allDataElements)
                    outList.Add(item.Value);
                return outList;
            }
        }

        /// <summary>
        /// A null element yields null, and so does an element whose key already has a policy. The
        /// key uses the element's own Parent, which need not be this interface.
        /// </summary>
        public IInvalidationPolicy CreateInvalidationPolicy(IVariableDataPrototype dataElement, HandleInvalid handleInvalid)
        {
            if (dataElement == null)
                return null;

            string key = ArObject.makeKey(dataElement.Parent.ShortName, dataElement.ShortName);
            if (this.allInvalidationPolicys.TryGetValue(key, out InvalidationPolicy item))
                return null;

            item = new InvalidationPolicy(dataElement, handleInvalid);
            this.allInvalidationPolicys.Add(key, item);
            return item;
        }

        /// <summary>
        /// Builds a new list on every read, ordered by policy key.
        /// </summary>
        public List<IInvalidationPolicy> InvalidationPolicys
        {
            get
            {
                List<IInvalidationPolicy> outList = new List<IInvalidationPolicy>();
                foreach (var item in this.allInvalidationPolicys)
                    outList.Add(item.Value);
                return outList;
            }
        }
    }
}
