/*
 * Top-level system description holding the release, an optional MSR version, and the tool name and
 * version, all fixed at construction. It also holds a PNC vector length and offset that stay null
 * until set.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// Inside this namespace the class name hides the System namespace, so fully qualified
    /// framework names used here need the global:: prefix.
    /// </summary>
    class System : Identifiable, ISystem
    {
        private readonly Release release;
        private readonly long? msrVersion = null;
        private readonly string toolName;
        private readonly string toolVersion;
        private long? pncVectorLength = null;
        private long? pncVectorOffset = null;

        public System(string package, string shortName, string desc, Release release, long? msrVersion, string toolName, string toolVersion)
            : base(package, shortName, desc)
        {
            this.release = release;
            this.msrVersion = msrVersion;
            this.toolName = toolName;
            this.toolVersion = toolVersion;
        }

        /// <summary>
        /// Both flags are false for any release other than these two.
        /// </summary>
        public bool AR31 { get { return release == Release.AR31; } }
        public bool AR32 { get { return release == Release.AR32; } }
        public long? MsrVersion { get { return msrVersion; } }
        public string ToolName { get { return toolName; } }
        public string ToolVersion { get { return toolVersion; } }

        public long? PncVectorLength 
        {
            get { return pncVectorLength; }
            set { pncVectorLength = value; }
        }

        public long? PncVectorOffset
        {
            get { return pncVectorOffset; }
            set { pncVectorOffset = value; }
        }
    }
}
