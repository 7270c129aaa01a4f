/*
 * Identifiable element that also links to its DISPLAY-NAME child; UnitPopulator sets the link and
 * the converter reads it when creating units.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class Unit : Identifiable, IUnit
    {
        #region Private Fields

        /// <summary>
        /// Stays null when the unit has no DISPLAY-NAME child.
        /// </summary>
        private IXmlElement displayName;

        #endregion

        #region Public Constructors

        public Unit(XmlElement parent, String type) : base(parent, type)
        {
        }

        #endregion

		#region Implementation of IUnit

        public IXmlElement DisplayName
        {
            get
            {
                return this.displayName;
            }

            set
            {
                this.displayName = value;
            }
        }

        #endregion Implementation of IUnit
    }
}
