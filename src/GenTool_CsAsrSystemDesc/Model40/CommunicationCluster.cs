/*
 * Holds a communication cluster's identity, the name and version of the tool that made it, and
 * optional OEM and platform values. It also records which ECU instances use the cluster. ECU
 * registration and lookup go to a private Extractable built with no arguments, so this class keeps
 * no ECU list of its own.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class CommunicationCluster : Identifiable, ICommunicationCluster
    {
        /// <summary>
        /// Handles ECU registration for this cluster; RegisterEcu and RegisteredEcus only forward
        /// to it.
        /// </summary>
        private readonly Extractable extractable;
        private readonly string toolName;
        private readonly string toolVersion;
        private string platform = null;
        /// <summary>
        /// Null until set through the Oem property, so readers must treat null as "no OEM given".
        /// </summary>
        private Oem? oem = null;

        public CommunicationCluster(string package, string shortName, string desc, string toolName, string toolVersion)
            : base(package, shortName, desc)
        {
            extractable = new Extractable();
            this.toolName = toolName;
            this.toolVersion = toolVersion;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return extractable.RegisteredEcus;
            }
        }

        public string ToolName
        {
            get
            {
                return toolName;
            }
        }

        public string ToolVersion
        {
            get
            {
                return toolVersion;
            }
        }

        public Oem? Oem
        {
            get
            {
                return oem;
            }
            set
            {
                oem = value;
            }
        }

        public string Platform
        {
            get
            {
                return platform;
            }
            set
            {
                platform = value;
            }
        }
    }
}
