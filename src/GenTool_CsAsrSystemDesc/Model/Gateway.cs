/*
 * Holds the mappings one gateway ECU owns between IPdu triggerings and between signal triggerings,
 * each keyed by a name built from the short names of both ends and of their parent and
 * grandparent. The create methods add a mapping only when its key is new and return null
 * otherwise. The list properties copy the stored mappings out in key order. ECU registration goes
 * to a private Extractable that starts with no extractable dependencies.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    class Gateway : Identifiable, IGateway
    {
        /// <summary>
        /// Tracks registered ECUs and is built from an empty dependency array, unlike ISignal,
        /// which seeds its Extractable with its system signal.
        /// </summary>
        private readonly Extractable extractable;

        private readonly IEcuInstance ecu;
        
        /// <summary>
        /// The SortedDictionary orders keys by the default string comparer, and that order is the
        /// order IPduMappings returns.
        /// </summary>
        private readonly SortedDictionary<string, IPduMapping> allIPduMappings = new SortedDictionary<string,IPduMapping>();

        private readonly SortedDictionary<string, SignalMapping> allSignalMappings = new SortedDictionary<string, SignalMapping>();

        public Gateway(string package, string shortName, string desc, IEcuInstance ecu)
            : base(package, shortName, desc)
        {
            this.extractable = new Extractable(new IExtractable[0]);
            this.ecu = ecu;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get { return extractable.RegisteredEcus; }
        }

        public IEcuInstance Ecu { get { return ecu; } }

        public IIPduMapping CreateIPduMapping(IIPduTriggering sourceIPdu, bool computeSourceDefaultValue,
            IIPduTriggering targetIPdu, bool computeTargetDefaultValue)
        {
            // The key leaves out both compute flags, so a repeat call with the same triggerings
            // but different flags still counts as a duplicate. Example: source A in P1 under C1
            // with target B in P2 under C2 gives "A__B__C1_P1__C2_P2".
            string name = sourceIPdu.ShortName + "__" + targetIPdu.ShortName + "__"
                            + sourceIPdu.Parent.Parent.ShortName + "_" + sourceIPdu.Parent.ShortName
                            + "__" + targetIPdu.Parent.Parent.ShortName + "_" + targetIPdu.Parent.ShortName;

            IPduMapping mapping;
            // Callers get null rather than the existing mapping, so they must check the result
            // before using it.
            if (allIPduMappings.TryGetValue(name, out mapping))
            {
                // Duplicate, don't create.
                return null;
            }
            mapping = new IPduMapping(sourceIPdu, computeSourceDefaultValue, targetIPdu, computeTargetDefaultValue);
            allIPduMappings.Add(name, mapping);
            return mapping;
        }

        public List<IIPduMapping> IPduMappings
        {
            get 
            {
                // Builds a new list on each read, so editing the returned list leaves the stored
                // mappings unchanged.
                List<IIPduMapping> allIPduMappings = new List<IIPduMapping>();
                foreach (KeyValuePair<string, IPduMapping> mappings in this.allIPduMappings)
                {
                    allIPduMappings.Add(mappings.Value);
                }
                return allIPduMappings;
            }
        }

        public ISignalMapping CreateSignalMapping(IISignalTriggering sourceSignal, IISignalTriggering targetSignal)
        {
            // Uses the same key scheme as CreateIPduMapping, applied to the two signal triggerings
            // and their ancestors.
            string name = sourceSignal.ShortName + "__" + targetSignal.ShortName + "__"
                            + sourceSignal.Parent.Parent.ShortName + "_" + sourceSignal.Parent.ShortName
                            + "__" + targetSignal.Parent.Parent.ShortName + "_" + targetSignal.Parent.ShortName;

            SignalMapping mapping;
            if (allSignalMappings.TryGetValue(name, out mapping))
            {
                // Duplicate, don't create.
                return null;
            }
            mapping = new SignalMapping(sourceSignal, targetSignal);
            allSignalMappings.Add(name, mapping);
            return mapping;
        }

        public List<ISignalMapping> SignalMappings
        {
            get
            {
                List<ISignalMapping> allSignalMappings = new List<ISignalMapping>();
                foreach (KeyValuePair<string, SignalMapping> mapping in this.allSignalMappings)
                {
                    allSignalMappings.Add(mapping.Value);
                }
                return allSignalMappings;
            }
        }
    }
}
