/*
 * Models a frame's multiplexer as one switch and one data part, each created lazily on first
 * request and then kept. The data part gathers subframes that it fetches through the owning frame,
 * and it links each one back to that frame.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class Multiplexer : IMultiplexer
    {
        private readonly Frame    parent;
        private MultiplexerSwitch switch_;
        private MultiplexerData   data;

        public Multiplexer(Frame parent)
        {
            this.parent = parent;
        }

        public IMultiplexerSwitch GetSwitch(string id)
        {
            // Once a switch exists, the id argument is ignored and the first switch is returned.
            // Switch stays null until this method is called.
            if (switch_ != null) return switch_;
            switch_ = new MultiplexerSwitch(id);
            return switch_;
        }

        public IMultiplexerSwitch Switch
        {
            get { return switch_; }
        }
        
        /// <summary>
        /// Works like GetSwitch, so the first id wins. The data part is given the owning frame so
        /// it can resolve subframes.
        /// </summary>
        public IMultiplexerData GetData(string id)
        {
            if (data != null) return data;
            data = new MultiplexerData(parent, id);
            return data;
        }

        public IMultiplexerData Data
        {
            get { return data; }
        }
    }


    internal class MultiplexerData : NamedElement, IMultiplexerData
    {
        private readonly Frame  parent;
        private long?           bitPosition            = null;
        private bool?           isHighLowByteOrder     = null;
        private long?           bitLength              = null;
        private Dictionary<string, ISubFrame> allSubFrames = new Dictionary<string, ISubFrame>();

        public MultiplexerData(Frame parent, string id) : base(id)
        {
            this.parent = parent;
        }

        public long? BitPosition
        {
            get { return bitPosition; }
            set { bitPosition = value; }
        }

        public bool? IsHighLowByteOrder
        {
            get { return isHighLowByteOrder; }
            set { isHighLowByteOrder = value; }
        }

        public long? BitLength
        {
            get { return bitLength; }
            set { bitLength = value; }
        }

        /// <summary>
        /// On a miss the subframe is obtained through the owning frame, which asks SystemManager.
        /// Its Parent is then set to that frame and it is cached by id.
        /// </summary>
        public ISubFrame GetSubFrame(string id)
        {
            ISubFrame subFrame;
            if (allSubFrames.TryGetValue(id, out subFrame))
            {
                return subFrame;
            }
            subFrame = parent.GetSubFrame(id);
            subFrame.Parent = parent;
            allSubFrames.Add(id, subFrame);
            return subFrame;
        }

        public List<ISubFrame> SubFrames
        {
            get
            {
                List<ISubFrame> theList = new List<ISubFrame>();
                foreach (KeyValuePair<string, ISubFrame> elem in allSubFrames)
                {
                    theList.Add(elem.Value);
                }
                return theList;
            }
        }
    }
}
