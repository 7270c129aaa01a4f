/*
 * Holds one switch, one dynamic part and one static part, each created the first time its Get
 * method is called. The read-only properties return null until that call has been made. A
 * segment-validity flag can be set from outside and starts as true.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class Multiplexer30 : IMultiplexer30 
    {
        private MultiplexerSwitch switch_;
        private DynamicPart dynamicPart;
        private StaticPart staticPart;
        /// <summary>
        /// Stays true unless a caller clears it; nothing in this class changes it.
        /// </summary>
        private bool segmentPositionsValid = true;


        public Multiplexer30()
        {
        }

        public bool SegmentPositionsValid
        {
            get { return this.segmentPositionsValid; }
            set { this.segmentPositionsValid = value; }
        }

        /// <summary>
        /// Lazy creation: the id is used only on the first call, and later calls return the
        /// existing switch even when they pass a different id.
        /// </summary>
        public IMultiplexerSwitch GetSwitch(string id)
        {
            if(this.switch_ != null)
            {
                return this.switch_;
            }

            this.switch_ = new MultiplexerSwitch(id);
            return this.switch_;
        }

        public IMultiplexerSwitch Switch
        {
            get { return this.switch_; }
        }



        /// <summary>
        /// Same first-call-wins pattern as GetSwitch, so the stored part keeps the id from its
        /// first request.
        /// </summary>
        public IDynamicPart GetDynamicPart(string id)
        {
            if (this.dynamicPart != null)
            {
                return this.dynamicPart;
            }

            this.dynamicPart = new DynamicPart(id);
            return this.dynamicPart;
        }

        public IDynamicPart DynamicPart
        {
            get { return this.dynamicPart; }
        }

        /// <summary>
        /// A repeated call with a new id returns the static part that was built earlier instead of
        /// replacing it.
        /// </summary>
        public IStaticPart GetStaticPart(string id)
        {
            if (this.staticPart != null)
            {
                return this.staticPart;
            }

            this.staticPart = new StaticPart(id);
            return this.staticPart;
        }

        public IStaticPart StaticPart
        {
            get { return this.staticPart; }
        }
    }
}
