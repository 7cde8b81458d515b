using MudBlazor;

namespace Velranex.Core.Views.Components.General
{
    /// <summary>
    /// The views' icon names by style (Filled, Outlined) and set (Standard): MudBlazor's Material
    /// icons the views name.
    /// </summary>
    public static class VelranexIcons
    {
        public static class Filled
        {
            public static class Standard
            {
                public const string AddCard = Icons.Material.Filled.AddCard;
            }
        }

        public static class Outlined
        {
            public static class Standard
            {
                public const string Undo = Icons.Material.Outlined.Undo;
            }
        }
    }
}
