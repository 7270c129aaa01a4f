/*
 * Declares a LIN event-triggered frame that groups unconditional frames, added one at a time. It
 * can point to a schedule table for collision resolving, and that table can be set after creation.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinEventTriggeredFrame

    public interface ILinEventTriggeredFrame : ILinFrame
    {
        ILinScheduleTable CollisionResolvingSchedule { get; set; }

        void AddLinUnconditionalFrame(ILinUnconditionalFrame linUnconditionalFrame);

        List<ILinUnconditionalFrame> LinUnconditionalFrames { get; }
    }

    #endregion ILinEventTriggeredFrame
}
