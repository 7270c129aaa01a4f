/*
 * Describes a signal by data type, initial value and length, and inherits package, short name and
 * description from Identifiable. The data type and initial value become the dependencies of an
 * Extractable that handles ECU registration. The multiplexor and PDU-gap flags can be changed
 * after construction. Group membership is stored in a dictionary keyed by makeKey applied to each
 * group's short name, and null or repeated groups are ignored.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    class SystemSignal : Identifiable, ISystemSignal
    {
        private readonly Extractable extractable;

        private readonly IPrimitiveType dataType;
        private readonly IValueSpecification initValue;
        private readonly Int64 length;
        private Boolean isMultiplexorSignal;
        private Boolean isPduGapSignal;
        /// <summary>
        /// A plain Dictionary, so SystemSignalGroups returns groups in no guaranteed order, unlike
        /// the sorted registries on the channel and cluster classes.
        /// </summary>
        private readonly Dictionary<String, ISystemSignalGroup> allSystemSignalGroups = new Dictionary<string, ISystemSignalGroup>();

        public SystemSignal(string package, string shortName, string desc, IPrimitiveType dataType, IValueSpecification initValue, Int64 length) : base(package, shortName, desc)
        {
            // The dependency array holds dataType and initValue, in that order, exactly as passed
            // in.
            this.extractable = new Extractable(new IExtractable[] {dataType, initValue});
            this.dataType = dataType;
            this.initValue = initValue;
            this.length = length;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        public IPrimitiveType DataType
        {
            get { return this.dataType; }
        }

        public IValueSpecification InitValue
        {
            get { return this.initValue; }
        }

        public Int64 Length
        {
            get { return this.length; }
        }

        public Boolean IsMultiplexorSignal
        {
            get
            {
                return this.isMultiplexorSignal;
            }
            set
            {
                this.isMultiplexorSignal = value;
            }
        }

        public Boolean IsPduGapSignal
        {
            get
            {
                return this.isPduGapSignal;
            }
            set
            {
                this.isPduGapSignal = value;
            }
        }

        /// <summary>
        /// A null group is ignored without error, and a group whose key is already present is not
        /// added again, so the first group stored under a key is kept.
        /// </summary>
        public void AddSystemSignalGroup(ISystemSignalGroup systemSignalGroup)
        {
            if (systemSignalGroup == null)
            {
                return;
            }
            // Membership depends only on this key derived from ShortName, so two different group
            // objects that yield the same key count as one.
            String key = makeKey(systemSignalGroup.ShortName);
            if (this.allSystemSignalGroups.ContainsKey(key))
            {
                return;
            }
            this.allSystemSignalGroups.Add(key, systemSignalGroup);
        }

        /// <summary>
        /// Uses the same key as AddSystemSignalGroup, so it returns true for any group whose short
        /// name maps to a stored key, not only for the same object.
        /// </summary>
        public Boolean ContainsSystemSignalGroup(ISystemSignalGroup systemSignalGroup)
        {
            if (systemSignalGroup == null)
            {
                return false;
            }
            String key = makeKey(systemSignalGroup.ShortName);
            return this.allSystemSignalGroups.ContainsKey(key);
        }

        /// <summary>
        /// Copies the stored groups into a new list on each access; adding to that list does not
        /// register a group.
        /// </summary>
        public List<ISystemSignalGroup> SystemSignalGroups
        {
            get
            {
                List<ISystemSignalGroup> l = new List<ISystemSignalGroup>();
                foreach (KeyValuePair<string, ISystemSignalGroup> pair in this.allSystemSignalGroups)
                {
                    l.Add(pair.Value);
                }
                return l;
            }
        }
    }
}
