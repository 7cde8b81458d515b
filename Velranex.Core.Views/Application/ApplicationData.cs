/*
 * Holds application-wide presentation settings: logo image paths, app bar and page logo sizes, the
 * MudBlazor theme, and a component type. FendaRaApplication receives an instance as a cascading
 * parameter and takes its starting theme from it.
 */
using MudBlazor;

namespace Velranex.Core.Views.Application
{
    public class ApplicationData
    {
        public string ApplicationLogoPath { get; set; } = @"Images/talvavo_logo.png";

        public string AppbarLogoPath { get; set; } = @"Images/talvavo_logo.png";

        public int AppbarLogoWidth { get; set; } = 140;

        public int AppbarLogoHeight { get; set; } = 80;

        public int PageLogoWidth { get; set; } = 120;

        public int PageLogoHeight { get; set; } = 60;

        /// <summary>
        /// Only the light palette is customised here. FendaRaApplication copies this theme into
        /// CurrentTheme on initialization and again on logout, so replacing it changes what both
        /// reset to.
        /// </summary>
        public MudTheme ApplicationTheme { get; set; } = new MudTheme
        {
            PaletteLight = new PaletteLight()
            {
                Secondary = Colors.Shades.White,
                SecondaryContrastText = Colors.Shades.Black,
                Primary = "#1D3752",
                Background = "#50BFC3",
                AppbarBackground = "#50BFC3",
                DrawerIcon = Colors.Shades.White,
                DrawerText = Colors.Shades.White,
            }
        };

        /// <summary>
        /// Has no default, so it stays null unless a host sets it.
        /// </summary>
        public Type ImpressumComponentType { get; set; }
    }
}
