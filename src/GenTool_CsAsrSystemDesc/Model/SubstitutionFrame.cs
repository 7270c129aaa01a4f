/*
 * Extends Frame with a substitution type and a list of the frames it substitutes. Frame data and
 * PDU mappings come from Frame, the type is fixed at construction, and substituted frames are
 * appended afterwards.
 */
using System.Collections.Generic;


namespace GenTool_CsAsrSystemDesc.Model
{
    #pragma warning disable 0693

    /// <summary>
    /// Implements a SubstitutionFrame
    /// </summary>
    internal class SubstitutionFrame : Frame, ISubstitutionFrame
    {
        #region Private Data

        private readonly SubstitutionType substitutionType;
        /// <summary>
        /// A list, not a dictionary: adding the same frame twice keeps both entries, and the order
        /// of addition is kept.
        /// </summary>
        private readonly List<IFrame> allSubstitutedFrames = new List<IFrame>();

        #endregion
        #region Constructors

        /// <summary>
        /// Constructor of SubstitutionFrame.
        /// </summary>
        public SubstitutionFrame(string package, string shortName,
                                    string suffix, string desc, long length, SubstitutionType substitutionType) :
                base(package, shortName, suffix, desc, length)
        {
            this.substitutionType = substitutionType;
        }

        #endregion

        #region ISubstitutionFrame Interface

        /// <summary>
        /// Gets substitutionType.
        /// </summary>
        public SubstitutionType SubstitutionType
        {
            get
            {
                return this.substitutionType;
            }
        }

        /// <summary>
        /// Adds substitunted frame.
        /// </summary>
        public void AddSubstitutedFrame(IFrame substitutedFrame)
        {
            // A null frame is skipped without error.
            if (substitutedFrame == null)
            {
                return;
            }

            this.allSubstitutedFrames.Add(substitutedFrame);
        }

        /// <summary>
        /// Gets substituted frames.
        /// </summary>
        public List<IFrame> SubstitutedFrames
        {
            get
            {
                // Returns the internal list itself, so a caller who adds or removes entries
                // changes this frame's contents directly and bypasses the null check in
                // AddSubstitutedFrame.
                return this.allSubstitutedFrames;
            }
        }

        #endregion
    }
}
