/*
 * String constants naming plugin types for grid columns and actions.
 */
namespace Velranex.Core.Views.Plugin
{
    public static class CoreUIPluginTypes
    {
        public const string GRIDCOLUMN = "GRIDCOLUMN";
        public const string GRIDACTION = "GRIDACTION";
    }
}
