/*
 * Holds a short name and an optional TpAddress as plain properties. The name starts empty rather
 * than null, and the nullable address stays null until set, so "no address" stays distinct from
 * zero.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class SubEcu : ISubEcu
    {
        private string shortName = "";
        private long? tpAddress;

        public SubEcu()
        {
        }

        public string ShortName
        {
            get
            {
                return this.shortName;
            }

            set
            {
                this.shortName = value;
            }
        }

        public long? TpAddress
        {
            get
            {
                return this.tpAddress;
            }

            set
            {
                this.tpAddress = value;
            }
        }
    }
}
