using System;
using System.Collections.Generic;
using System.Linq;
namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// SYSTEM-SIGNAL
    /// </summary>
    internal class SystemSignal : Identifiable, ISystemSignal
    {
        Extractable extractable;

        // The property "CompuMethod" and "DataConstr" and "Unit", as well as the properties
        // in CompuMethod and DataConstr and Unit shall be set if the SystemSignal
        // describes a physical value of this signal. It shall not be set if the
        // SystemSignal is used to describe a raw value of a signal.
        bool dynamicLength;   // 3.1.5.15DRIVE6.0 J a
        // Attribute "params" delegated to SwDataDefProps "Variants" DRIVE6.0 J c

        // The type of this attribute has been changed from CompuMethodRef to
        // SwDataDefProps.
        // This is an intended change because it is consistent with COMSpec.
        // COMSpec expects that any physical information related to a signal is stored in the
        // attribute SwDataDefProps of the class SystemSignal.
        SwDataDefProps physicalProps;   // 3.1.5.15 DRIVE6.0 J d

        bool isPduGapSignal;

        /// <summary>
        /// key = ShortLabel (overridden in treeIndex)
        /// </summary>
        Dictionary<string, ISystemSignalGroup> allSystemSignalGroups = new Dictionary<string, ISystemSignalGroup>();

        /// <summary>
        /// PhysicalProps is built only when at least one of compuMethod, dataConstr or unit is
        /// non-null. With all three null it stays null, which marks a signal that carries a raw
        /// value.
        /// </summary>
        public SystemSignal(String package, String shortName, String desc, bool dynamicLength, ICompuMethod compuMethod, IDataConstr dataConstr, IUnit unit)
            : base(package, shortName, desc)
        {   // parameters are never NULL
            // Extractable receives the same three references even when all of them are null.
            extractable = new Extractable(compuMethod, dataConstr, unit);

            this.dynamicLength = dynamicLength;
            if (compuMethod != null || dataConstr != null || unit != null)
            {
                physicalProps = new SwDataDefProps();
                physicalProps.CreateSwDataDefPropsVariant(null, compuMethod, dataConstr, null, unit);
            }
            isPduGapSignal = false;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get { return extractable.RegisteredEcus; }
        }

        public bool DynamicLength
        {
            get { return dynamicLength; }
            set { dynamicLength = value; }
        }

        public ISwDataDefProps PhysicalProps
        {
            get { return physicalProps; }
        }

        public bool IsPduGapSignal
        {
            get { return isPduGapSignal; }
            set { isPduGapSignal = value; }
        }

        /// <summary>
        /// This method should be called when a systemSignalGroup is created.
        /// In addition - this could be done by the same method from the inverse relationship.
        /// Make sure this method checks for object existence.
        /// </summary>
        /// <param name="systemSignalGroup"></param>
        public void AddSystemSignalGroup(ISystemSignalGroup systemSignalGroup)
        {
            // A null group is ignored rather than rejected.
            if (systemSignalGroup == null)
            {
                return;
            }
            // Groups are identified by the key made from the short name, not by reference. Of two
            // groups with the same key, only the first one added is kept.
            string key = makeKey(systemSignalGroup.ShortName);
            // Registering again does nothing, so both ends of the group relation can call this
            // without creating duplicates.
            if (allSystemSignalGroups.ContainsKey(key))
            {
                return;
            }
            allSystemSignalGroups.Add(key, systemSignalGroup);
        }
        /// <summary>
        /// Note that systemSignalGroup can be null and the method does not throw an exception.
        /// </summary>
        /// <param name="systemSignalGroup"></param>
        public bool ContainsSystemSignalGroup(ISystemSignalGroup systemSignalGroup)
        {
            if (systemSignalGroup == null)
            {
                return false;
            }
            // This uses the same key as AddSystemSignalGroup. A different group object whose short
            // name gives the same key therefore also counts as contained.
            string key = makeKey(systemSignalGroup.ShortName);
            return allSystemSignalGroups.ContainsKey(key);
        }

        public List<ISystemSignalGroup> SystemSignalGroups
        {
            get
            {
                // change data type from Map to List
                List<ISystemSignalGroup> systemSignalGroups = new List<ISystemSignalGroup>();
                // Dictionary enumeration order is not specified, so callers should not rely on the
                // order returned. The list is a new copy on each read.
                foreach (KeyValuePair<string, ISystemSignalGroup> entry in allSystemSignalGroups)
                {
                    systemSignalGroups.Add(entry.Value);
                }
                return systemSignalGroups;
            }
        }

    }
}
