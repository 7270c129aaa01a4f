/*
 * Maps the text of a frame-type element onto the FrameType enum of the current frame. The text is
 * compared with each constant in turn, and the first exact match sets the property and returns.
 * Text that matches none of the constants leaves FrameType as it was and is not passed on to the
 * base populator.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents a FRAME-TYPE.
  /// </summary>
  internal class FrameTypePopulator : PropertyPopulator
  {
    #region Constants
    /// <summary>
    /// These strings must equal the element text exactly, including case and separator characters.
    /// </summary>
    const string FRAME_TYPE__APPLICATION            = "APPLICATION";
    const string FRAME_TYPE__BAP                    = "BAP";
    const string FRAME_TYPE__DIAG_REQUEST           = "DIAG-REQUEST";
    const string FRAME_TYPE__DIAG_RESPONSE          = "DIAG-RESPONSE";
    const string FRAME_TYPE__DIAG_STATE             = "DIAG-STATE";
    const string FRAME_TYPE__NM                     = "NM";
    const string FRAME_TYPE__OTHER                  = "OTHER";
    const string FRAME_TYPE__SERVICE                = "SERVICE";
    const string FRAME_TYPE__TPL                    = "TPL";
    const string FRAME_TYPE__XCP_PRE_CONFIGURED     = "XCP_PRE_CONFIGURED";
    const string FRAME_TYPE__XCP_RUNTIME_CONFIGURED = "XCP_RUNTIME_CONFIGURED";
    #endregion
    
    #region Members
    /// <summary>
    /// The frame whose FrameType is set; it is supplied by the creating populator and is not
    /// replaced.
    /// </summary>
    readonly IFrame currentFrame;
    #endregion
    
    #region Constructors
    public FrameTypePopulator(IFrame currentFrame)
    {
      this.currentFrame = currentFrame;
    }
    #endregion
    
    public override string ElementValue
    {
      set
      {
        // Comparison uses string ==, which is ordinal and case-sensitive, so "application" or text
        // with extra whitespace matches nothing. For example, "DIAG-RESPONSE" fails the first
        // three tests and sets DiagResponse at the fourth.
        if(value == FRAME_TYPE__APPLICATION)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.Application;
          return;
        }
        if(value == FRAME_TYPE__BAP)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.Bap;
          return;
        }
        if(value == FRAME_TYPE__DIAG_REQUEST)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.DiagRequest;
          return;
        }
        if(value == FRAME_TYPE__DIAG_RESPONSE)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.DiagResponse;
          return;
        }
        if(value == FRAME_TYPE__DIAG_STATE)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.DiagState;
          return;
        }
        if(value == FRAME_TYPE__NM)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.Nm;
          return;
        }
        if(value == FRAME_TYPE__OTHER)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.Other;
          return;
        }
        if(value == FRAME_TYPE__SERVICE)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.Service;
          return;
        }
        if(value == FRAME_TYPE__TPL)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.Tpl;
          return;
        }
        if(value == FRAME_TYPE__XCP_PRE_CONFIGURED)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.XcpPreConfigured;
          return;
        }
        // There is no fallback after this last test, so an unknown value is dropped without any
        // error.
        if(value == FRAME_TYPE__XCP_RUNTIME_CONFIGURED)
        {
          currentFrame.FrameType = GenTool_CsAsrSystemDesc.FibexModel.FrameType.XcpRuntimeConfigured;
          return;
        }
      }
    }
  }
}
