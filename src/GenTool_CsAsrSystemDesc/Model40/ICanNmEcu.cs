/*
 * Adds a single optional repeat-message indication flag to IBusSpecificNmEcu.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanNmEcu : IBusSpecificNmEcu
    {
        #region Properties

        bool? NmRepeatMsgIndicationEnabled { get; set; }

        #endregion
    }
}
