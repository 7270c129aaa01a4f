/*
 * Top-level system description holding the release it targets, an optional MSR version, and the
 * generating tool's name and version. It also holds two optional PNC vector settings. The release
 * and tool data are fixed at construction, while the PNC vector length and offset stay null until
 * they are set. Each release property compares the stored release against one Release member, so
 * at most one of them is true at a time.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Because a class named System sits in this namespace, a qualified System.X reference written
    /// here resolves to this class; framework types are reached through the using directive as
    /// String, Int64 and Boolean.
    /// </summary>
    class System : Identifiable, ISystem
    {
        private readonly Release release;
        private readonly Int64? msrVersion = null;
        private readonly String toolName;
        private readonly String toolVersion;
        /// <summary>
        /// Unlike the other fields this is mutable, as is pncVectorOffset; null means no value has
        /// been set.
        /// </summary>
        private Int64? pncVectorLength = null;
        private Int64? pncVectorOffset = null;

        public System(string package, string shortName, string desc, Release release, Int64? msrVersion, String toolName, String toolVersion)
            : base(package, shortName, desc)
        {
            this.release = release;
            this.msrVersion = msrVersion;
            this.toolName = toolName;
            this.toolVersion = toolVersion;
        }

        public Boolean AR40
        {
            get
            {
                // Example: a System built with Release.AR41 reports AR41 true and AR40, AR42,
                // AR00042 and AR00043 false.
                return this.release == Release.AR40;
            }
        }

        public Boolean AR41
        {
            get
            {
                return this.release == Release.AR41;
            }
        }

        public Boolean AR42
        {
            get
            {
                return this.release == Release.AR42;
            }
        }

        public Boolean AR00042
        {
            get
            {
                return this.release == Release.AR00042;
            }
        }

        public Boolean AR00043
        {
            get
            {
                return this.release == Release.AR00043;
            }
        }

        public Int64? MsrVersion
        {
            get { return this.msrVersion; }
        }

        public String ToolName
        {
            get { return this.toolName; }
        }

        public String ToolVersion
        {
            get { return this.toolVersion; }
        }

        public Int64? PncVectorLength
        {
            get
            {
                return this.pncVectorLength;
            }
            set
            {
                this.pncVectorLength = value;
            }
        }

        public Int64? PncVectorOffset
        {
            get
            {
                return this.pncVectorOffset;
            }
            set
            {
                this.pncVectorOffset = value;
            }
        }
    }
}
