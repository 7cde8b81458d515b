/*
 * Provides a grid column with no bound model member; its cells come entirely from the required
 * DisplayTemplate. On initialization it creates a unique key of the form "Plugin_" plus a new GUID
 * and registers itself with the cascading grid. Its header shows the title, falling back to that
 * generated key when no title is given. A menu appears only when DisableColumnMenu is set to
 * false, and its single item hides the column through the grid. The column offers no sorting or
 * filtering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.DataGrid
{
    public class DataGridPluginColumn<GridModel> : ComponentBase, IDataGridColumn<GridModel>
    {
        /// <summary>
        /// Renders nothing in place; the header is supplied through HeaderTemplate instead.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
        }

        public bool Visible { get; set; } = true;

        /// <summary>
        /// Holds a generated key, not a property name. A new GUID is drawn each time an instance
        /// initializes, so the key does not survive re-creation of the component.
        /// </summary>
        public string BindProperty { get; private set; } = string.Empty;

        /// <summary>
        /// Must be supplied by an enclosing grid, because OnInitialized dereferences it without a
        /// null check.
        /// </summary>
        [CascadingParameter]
        public IDataGrid<GridModel>? ParentGrid { get; set; } = null;

        /// <summary>
        /// Defaults to true here, unlike regular columns, so the hide menu must be enabled
        /// explicitly.
        /// </summary>
        [Parameter]
        public bool DisableColumnMenu { get; set; } = true;

        [Parameter, EditorRequired]
        public RenderFragment<GridModel>? DisplayTemplate { get; set; }

        [Parameter]
        public string? ColumnTitle { get; set; }

        /// <summary>
        /// Recreated on each read. The layout is a MudGrid with one item for the title and,
        /// optionally, a second item holding the menu.
        /// </summary>
        public RenderFragment HeaderTemplate => new(parentBuilder =>
        {
            parentBuilder.OpenComponent<MudTh>(0);
            parentBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(builder =>
            {
                builder.OpenComponent<MudGrid>(2);
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(builder2 =>
                {
                    builder2.OpenComponent<MudItem>(4);
                    builder2.AddAttribute(5, "ChildContent", (RenderFragment)(builder3 =>
                    {
                        // Without a ColumnTitle, the raw generated key is shown: "Plugin_"
                        // followed by the 36-character GUID text.
                        builder3.AddContent(6, ColumnTitle ?? BindProperty);
                    }));
                    builder2.CloseComponent();

                    if (!DisableColumnMenu)
                    {
                        builder2.OpenComponent<MudItem>(7);
                        builder2.AddAttribute(8, "ChildContent", (RenderFragment)(builder3 =>
                        {
                            builder3.OpenComponent<MudMenu>(9);
                            builder3.AddAttribute(10, nameof(MudMenu.Size), Size.Small);
                            builder3.AddAttribute(11, nameof(MudMenu.Icon), @"<path d=""M0 0h24v24H0V0z"" fill=""none""/><path d=""M12 8c1.1 0 2-.9 2-2s-.9-2-2-2-2 .9-2 2 .9 2 2 2zm0 2c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0 6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z""/>");
                            builder3.AddAttribute(12, "ChildContent", (RenderFragment)(builder4 =>
                            {
                                builder4.OpenComponent<MudMenuItem>(13);
                                builder4.AddAttribute(14, nameof(MudMenuItem.IconSize), Size.Small);
                                builder4.AddAttribute(15, nameof(MudMenuItem.IconColor), Color.Primary);
                                builder4.AddAttribute(16, nameof(MudMenuItem.Icon), @"<g><path d=""M0,0h24v24H0V0z"" fill=""none""/></g><g><path d=""M2.81,2.81L1.39,4.22l2.27,2.27C2.61,8.07,2,9.96,2,12c0,5.52,4.48,10,10,10c2.04,0,3.93-0.61,5.51-1.66l2.27,2.27 l1.41-1.41L2.81,2.81z M12,20c-4.41,0-8-3.59-8-8c0-1.48,0.41-2.86,1.12-4.06l10.94,10.94C14.86,19.59,13.48,20,12,20z M7.94,5.12 L6.49,3.66C8.07,2.61,9.96,2,12,2c5.52,0,10,4.48,10,10c0,2.04-0.61,3.93-1.66,5.51l-1.46-1.46C19.59,14.86,20,13.48,20,12 c0-4.41-3.59-8-8-8C10.52,4,9.14,4.41,7.94,5.12z""/></g>");
                                builder4.AddAttribute(17, nameof(MudMenuItem.OnClick), EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                                {
                                    // The grid toggles visibility for this instance.
                                    return ParentGrid!.ToogleColumnVisible(this);
                                }));
                                builder4.AddAttribute(18, "ChildContent", (RenderFragment)(builder5 =>
                                {
                                    builder5.AddContent(19, DataGridLocalizationSettings.HideColumnText);
                                }));
                                builder4.CloseComponent();
                            }));
                            builder3.CloseComponent();

                        }));
                        builder2.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }));
            parentBuilder.CloseComponent();

        });

        protected override void OnInitialized()
        {
            // Guid.ToString() yields the 36-character hyphenated form, which gives each plugin
            // column a distinct key in the grid's column set.
            BindProperty = "Plugin_" + Guid.NewGuid().ToString();

            ParentGrid!.AddColumn(this);
        }
    }
}
