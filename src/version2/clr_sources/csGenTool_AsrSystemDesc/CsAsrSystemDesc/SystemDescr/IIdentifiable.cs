/*
 * Adds optional LONG-NAME and DESC child links to an element; the populators set each link only
 * for the first occurrence.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    /// <summary>
    /// Identifiable elements.
    /// </summary>
    public interface IIdentifiable : IXmlElement
    {
        #region Properties

        IXmlElement LongName
        {
            get;
            set;
        }

        IXmlElement Desc
        {
            get;
            set;
        }

        #endregion Properties
    }
}
