/*
 * A LIN event-triggered frame that names a schedule table for resolving collisions and collects
 * the unconditional frames it stands for. Each unconditional frame is kept once, by short name, in
 * a sorted map.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class LinEventTriggeredFrame : Frame, ILinEventTriggeredFrame
    {
        /// <summary>
        /// Null until set through CollisionResolvingSchedule.
        /// </summary>
        private ILinScheduleTable collisionResolvingSchedule;

        private readonly SortedDictionary<string, ILinUnconditionalFrame> allLinUnconditionalFrames = new SortedDictionary<string, ILinUnconditionalFrame>();

        public LinEventTriggeredFrame(string package, string shortName, string suffix, string desc, long frameLength)
            : base(package, shortName, suffix, desc, frameLength)
        {
        }

        public ILinScheduleTable CollisionResolvingSchedule
        {
            get
            {
                return collisionResolvingSchedule;
            }
            set
            {
                collisionResolvingSchedule = value;
            }
        }

        /// <summary>
        /// Null frames are ignored, and so are frames whose short-name key already exists. The
        /// first frame with a given name stays, so different frame objects that share a name
        /// collapse to one.
        /// </summary>
        public void AddLinUnconditionalFrame(ILinUnconditionalFrame linUnconditionalFrame)
        {
            if (linUnconditionalFrame == null)
            {
                return;
            }
            string key = ArObject.makeKey(linUnconditionalFrame.ShortName);
            if (allLinUnconditionalFrames.ContainsKey(key))
            {
                return;
            }
            allLinUnconditionalFrames.Add(key, linUnconditionalFrame);
        }

        /// <summary>
        /// A new list on every read, ordered by key.
        /// </summary>
        public List<ILinUnconditionalFrame> LinUnconditionalFrames
        {
            get
            {
                List<ILinUnconditionalFrame> linUnconditionalFrames = new List<ILinUnconditionalFrame>();
                foreach (KeyValuePair<string, ILinUnconditionalFrame> item in allLinUnconditionalFrames)
                {
                    linUnconditionalFrames.Add(item.Value);
                }
                return linUnconditionalFrames;
            }
        }
    }
}
