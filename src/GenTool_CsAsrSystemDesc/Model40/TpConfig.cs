using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Base abstract class for FLEXRAY-AR-TP-CONFIG and CAN-TP-CONFIG objects.
    /// </summary>
    internal abstract class TpConfig : Identifiable, ITpConfig
    {
        //
        // fields
        //
        Extractable extractable;
        /// <summary>
        /// Set once in the constructor and exposed read-only.
        /// </summary>
        ICommunicationCluster communicationCluster;
        /// <summary>
        /// Key = ShortName
        /// STRING is not a good trimmer, because DEV writes ecuC names with more than 60 characters.
        /// </summary>
        SortedDictionary<string, TpAddress_> allTpAddresss = new SortedDictionary<string, TpAddress_>();

        //
        // constructors
        //
        protected TpConfig(String package, String shortName, String desc, ICommunicationCluster communicationCluster)
            : base(package, shortName, desc)
        {   // parameters are never NULL
            // The config keeps its own ECU registrations. Each TpAddress_ it creates holds a
            // separate Extractable.
            extractable = new Extractable();
            this.communicationCluster = communicationCluster;
        }

        //
        // interface methods
        //
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get { return extractable.RegisteredEcus; }
        }

        public ICommunicationCluster CommunicationCluster
        {
            get { return communicationCluster; }
        }

        /// <summary>
        /// This method is a kind of "factory" / constructor for contained ITpAddress.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        public ITpAddress CreateTpAddress(String shortName, String desc, Int64 tpAddress)
        {
            // .. check if ShortName already exists
            TpAddress_ obj;
            // A short name that is already taken yields null, not the existing address. Use
            // GetTpAddress to obtain that one.
            if (allTpAddresss.TryGetValue(shortName, out obj))
            {
                return null;
            }

            // .. create new object and register it
            obj = new TpAddress_(this, Package, shortName, desc, tpAddress);
            // The address is stored before it is returned, so every address handed out appears in
            // TpAddresss. It takes this config's Package.
            allTpAddresss.Add(shortName, obj);
            return obj;
        }

        /// <summary>
        /// Return 'null' if the ShortName didn't exist.
        /// Note: This method REALLY ASSUMES the ShortName is unique.
        /// </summary>
        public ITpAddress GetTpAddress(String shortName)
        {
            TpAddress_ obj;
            // Returns null on a miss. A null shortName throws in SortedDictionary.
            allTpAddresss.TryGetValue(shortName, out obj);
            return obj;
        }

        public List<ITpAddress> TpAddresss
        {
            get
            {
                // convert collection
                List<ITpAddress> tpAddresss = new List<ITpAddress>();

                // A new list is built on each read, sorted by short name. Changing it does not
                // change this config.
                foreach (KeyValuePair<string, TpAddress_> entry in allTpAddresss)
                {
                    tpAddresss.Add(entry.Value);
                }
                return tpAddresss;
            }
        }
    }
}
