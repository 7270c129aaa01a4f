/*
 * CAN frame type whose constructor passes every argument, including the frame length, straight to
 * Frame.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class CanFrame : Frame, ICanFrame
    {
        public CanFrame(string package, string shortName, string suffix, string desc, long frameLength)
            : base(package, shortName, suffix, desc, frameLength)
        {
        }
    }
}
