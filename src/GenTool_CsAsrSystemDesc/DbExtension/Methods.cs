/*
 * Exposes SystemManager.Instance through a public static method typed as the ISystemManager
 * interface.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public static class Module
    {
        public static ISystemManager GetSystemManager()
        {
            return SystemManager.Instance;
        }
    }
}
