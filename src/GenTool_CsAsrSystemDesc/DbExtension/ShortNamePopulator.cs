/*
 * Writes a short-name value onto the object an IdentifierPopulator currently points at. When that
 * object has an OriginalIdentifiable, the populator is then switched to point at the original.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class ShortNamePopulator : DataPopulator
    {    
        #region --- publics ---

        public ShortNamePopulator(IdentifierPopulator currentIdentifierPopulator)
        {
            this.currentIdentifierPopulator = currentIdentifierPopulator;
        }

        public override String ElementValue
        {
            set 
            { 
                // The name is set before the switch, so only the current object receives it. Later
                // child elements of the same populator go to the original instead.
                this.currentIdentifierPopulator.CurrentIdentifiable.ShortName = value;
                if (this.currentIdentifierPopulator.CurrentIdentifiable.OriginalIdentifiable != null)
                {
                    this.currentIdentifierPopulator.CurrentIdentifiable = this.currentIdentifierPopulator.CurrentIdentifiable.OriginalIdentifiable;
                }
            } 
        }
                
        #endregion

        #region --- privates ---

        private readonly IdentifierPopulator currentIdentifierPopulator;

        #endregion
    }
}
