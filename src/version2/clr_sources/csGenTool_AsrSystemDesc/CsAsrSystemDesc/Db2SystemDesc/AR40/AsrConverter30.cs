/*
 * Copies the unit elements found in a parsed system description into a Model40 system manager,
 * creating one unit per short name under the PACKAGE_UNIT path. CreateDataTypes reads the UNIT
 * bucket of the Types index, which only the analyse step fills, so it finds units only after Scan
 * has run.
 */
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    using System;

    internal class AsrConverter30
    {
        #region Public Constants

        public const String PACKAGE_UNIT = "DataType/Unit";

        #endregion

        #region Private Constants

        private const String UNIT = "UNIT";

        #endregion Private Constants

        #region Public Constructors

        public AsrConverter30()
        {
        }

        #endregion

        #region Public Methods

        public void CreateDataTypes(SystemDescr.ISystemManager sdSystemManager, Model40.SystemManager arSystemManager)
        {
            if (sdSystemManager.Types.ContainsKey(UNIT))
            {
                foreach (SystemDescr.IXmlElement xmlElement in sdSystemManager.Types[UNIT])
                {
                    if ((xmlElement != null) && (xmlElement is SystemDescr.IUnit))
                    {
                        SystemDescr.IUnit sdUnit = (SystemDescr.IUnit)xmlElement;

                        // A unit is created only when GetUnit finds nothing for this package and
                        // short name, so a second element with the same short name adds nothing.
                        if (arSystemManager.GetUnit(PACKAGE_UNIT, sdUnit.ShortName.Value) == null)
                        {
                            Model40.IUnit arUnit = arSystemManager.CreateUnit(PACKAGE_UNIT, sdUnit.ShortName.Value, "", this.getValue(sdUnit.DisplayName), default(Double?), default(Double?), null);
                        }
                    }
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns null when the child element is absent, so a unit without a DISPLAY-NAME passes
        /// null as its display name instead of failing.
        /// </summary>
        private String getValue(SystemDescr.IXmlElement sdXmlElement)
        {
            if (sdXmlElement == null)
            {
                return null;
            }

            return sdXmlElement.Value;
        }

        #endregion Private Methods
    }
}
