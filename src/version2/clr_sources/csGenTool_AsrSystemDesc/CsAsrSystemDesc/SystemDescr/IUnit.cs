/*
 * Extends an identifiable element with its DISPLAY-NAME child, which the converter uses as the
 * unit's display name.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    /// <summary>
    /// Unit element.
    /// </summary>
    public interface IUnit : IIdentifiable
    {
        #region Properties

        IXmlElement DisplayName
        {
            get;
            set;
        }

        #endregion Properties
    }
}
