/*
 * Models one communication channel that collects PDU triggerings and frame triggerings by id,
 * along with bus-type and role flags. A PDU triggering comes from the shared SystemManager and is
 * claimed by setting its Parent to this channel the first time it is requested here. Frame
 * triggerings are instead created locally with this channel as owner. Repeated requests with the
 * same id return the cached object, and the list properties hand out fresh copies of the cached
 * values in dictionary enumeration order.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class Channel : NamedElement, IChannel
    {
        private readonly SystemManager systemManager;
        private bool flexRay;
        private bool ethernet;
        /// <summary>
        /// These nullable flags stay null until a caller sets them, so null means not stated and is
        /// distinct from false.
        /// </summary>
        private bool? isNmChannel                  = null;
        private bool? isTpChannel                  = null;
        private string flexRayChannelName          = "";

        /// <summary>
        /// Keyed by id, with each id cached at most once, which makes repeated Get calls for one id
        /// return the same object.
        /// </summary>
        private readonly Dictionary<string, IPduTriggering>  allPduTriggerings      = new Dictionary<string, IPduTriggering>();
        private readonly Dictionary<string, FrameTriggering> allFrameTriggerings    = new Dictionary<string, FrameTriggering>();

        public Channel(SystemManager systemManager, string id) : base(id) 
        {
            this.systemManager = systemManager;
        }

        public bool? IsNmChannel
        {
            get { return isNmChannel; }
            set { isNmChannel = value; }
        }

        public bool? IsTpChannel
        {
            get { return isTpChannel; }
            set { isTpChannel = value; }
        }

        public bool FlexRay
        {
            get { return flexRay; }
            set { flexRay = value; }
        }

        public string FlexRayChannelName
        {
            get { return flexRayChannelName; }
            set { flexRayChannelName = value; }
        }

        public bool Ethernet
        {
            get { return ethernet; }
            set { ethernet = value; }
        }

        /// <summary>
        /// Lookup-or-register: on a miss the triggering is fetched from SystemManager, its Parent
        /// is set to this channel and it is cached. On a hit the cached one is returned and Parent
        /// is not touched again.
        /// </summary>
        public IPduTriggering GetPduTriggering(string id)
        {
            IPduTriggering pduTriggering;
            if (allPduTriggerings.TryGetValue(id, out pduTriggering))
            {
                return pduTriggering;
            }
            pduTriggering = systemManager.GetPduTriggering(id);
            pduTriggering.Parent = this;
            allPduTriggerings.Add(id, pduTriggering);
            return pduTriggering;
        }

        /// <summary>
        /// Builds a new list on every read, so adding to or removing from the result does not
        /// change the channel's cache.
        /// </summary>
        public List<IPduTriggering> PduTriggerings
        {
            get
            {
                List<IPduTriggering> thelist = new List<IPduTriggering>();
                foreach (KeyValuePair<string, IPduTriggering> elem in allPduTriggerings)
                {
                    thelist.Add(elem.Value);
                }
                return thelist;
            }
        }

        /// <summary>
        /// Unlike GetPduTriggering, a miss constructs a new FrameTriggering owned by this channel
        /// rather than asking SystemManager.
        /// </summary>
        public IFrameTriggering GetFrameTriggering(string id)
        {
            FrameTriggering frameTriggering;
            if (allFrameTriggerings.TryGetValue(id, out frameTriggering))
            {
                return frameTriggering;
            }
            frameTriggering = new FrameTriggering(this, id);
            allFrameTriggerings.Add(id, frameTriggering);
            return frameTriggering;
        }

        public List<IFrameTriggering> FrameTriggerings
        {
            get
            {
                List<IFrameTriggering> thelist = new List<IFrameTriggering>();
                foreach (KeyValuePair<string, FrameTriggering> elem in allFrameTriggerings)
                {
                    thelist.Add(elem.Value);
                }
                return thelist;
            }
        }
    }
}
