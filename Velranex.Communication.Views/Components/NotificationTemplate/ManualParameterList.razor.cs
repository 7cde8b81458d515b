/*
 * Renders an editable grid of manual template parameters, where each parameter is a key mapped to
 * a TemplateVariable. The parent supplies the dictionary through Data and receives every change
 * through DataChanged. The grid does not hold its own copy: its DataSource delegate reads Data on
 * each refresh. Because of that, every add, edit or delete changes Data in place, notifies the
 * parent, and then calls RefreshData on the captured grid reference. The add and edit actions open
 * a ManualParametersEditor dialog through PopupService. A change in SupportedLanguages also
 * triggers a refresh.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.ViewLogic;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Velranex.Communication.Views.Components.NotificationTemplate
{
    /// <summary>
    /// Builds its markup in code with RenderTreeBuilder. Each sequence number marks a fixed place
    /// in the tree for Blazor's diffing, so numbers inside loops repeat on every pass.
    /// </summary>
    public class ManualParameterList : ComponentBase
    {
        /// <summary>
        /// Markup strings passed as the Icon attribute of the toolbar and row-action
        /// MudIconButtons.
        /// </summary>
        private const string AddIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";
        private const string EditIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17.25V21h3.75L17.81 9.94l-3.75-3.75L3 17.25zM20.71 7.04c.39-.39.39-1.02 0-1.41l-2.34-2.34c-.39-.39-1.02-.39-1.41 0l-1.83 1.83 3.75 3.75 1.83-1.83z\"/>";
        private const string DeleteIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";
        private const string CopyIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M16 1H4c-1.1 0-2 .9-2 2v14h2V3h12V1zm-1 4l6 6v10c0 1.1-.9 2-2 2H7.99C6.89 23 6 22.1 6 21l.01-14c0-1.1.89-2 1.99-2h7zm-1 7h5.5L14 6.5V12z\"/>";

        /// <summary>
        /// Parameter dictionary bound two-way with DataChanged. It may be null until the first add,
        /// which creates it. The component mutates this same instance.
        /// </summary>
        [Parameter]
        public Dictionary<string, TemplateVariable>? Data { get; set; }

        [Parameter]
        public EventCallback<Dictionary<string, TemplateVariable>?> DataChanged { get; set; }

        /// <summary>
        /// Language codes used to seed empty Name and Description entries for new parameters.
        /// OnParametersSetAsync compares it against the snapshot in _supportedLangs.
        /// </summary>
        [Parameter]
        public IEnumerable<string> SupportedLanguages { get; set; }

        /// <summary>
        /// When true, the add button and all row actions are left out of the render, making the
        /// grid read-only.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; } = false;

        [Inject] private IJavaScriptService jsService { get; set; }
        [Inject] private ILocalizationService localization { get; set; }
        [Inject] private PopupService popupService { get; set; }

        /// <summary>
        /// Language list seen on the previous parameter pass, used only to detect a change of
        /// languages.
        /// </summary>
        private IEnumerable<string> _supportedLangs;
        /// <summary>
        /// Set by the component reference capture during rendering; every RefreshData call goes
        /// through it.
        /// </summary>
        private IDataGrid<KeyValuePair<string, TemplateVariable>>? dataGrid;

        /// <summary>
        /// Opens one DataGrid and fills its attribute slots: the data source, the toolbar, five
        /// columns, the row actions and a reference capture.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataGrid<KeyValuePair<string, TemplateVariable>, KeyValuePair<string, TemplateVariable>>>(0);
            builder.AddAttribute(1, "Elevation", 0);
            // The single page size of 20 equals the count at which AddParameter refuses to add,
            // and the footer with its paging controls is hidden.
            builder.AddAttribute(2, "PageSizeOptions", new int[] { 20 });
            builder.AddAttribute(3, "HideFooter", true);
            builder.AddAttribute(4, "Striped", true);
            builder.AddAttribute(5, "UserPreferenceStorageKey", "ManualParameterListDataGrid");
            // Ignores all four filter, sort and paging arguments and returns every entry of Data,
            // or an empty list when Data is null. The grid therefore shows the dictionary as it is
            // at the moment of each refresh.
            builder.AddAttribute(6, "DataSource", new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<KeyValuePair<string, TemplateVariable>>>>(
                (_, _, _, _) => Task.FromResult<IEnumerable<KeyValuePair<string, TemplateVariable>>>(Data?.Select(x => x) ?? new List<KeyValuePair<string, TemplateVariable>>())));
            // The toolbar shows only the add button, and only when the grid is not Disabled.
            builder.AddAttribute(7, "DataGridToolBarContent", (RenderFragment)(toolbar =>
            {
                if (!Disabled)
                {
                    toolbar.OpenComponent<MudIconButton>(8);
                    toolbar.AddAttribute(9, "Variant", Variant.Filled);
                    toolbar.AddAttribute(10, "Color", Color.Tertiary);
                    toolbar.AddAttribute(11, "DropShadow", false);
                    toolbar.AddAttribute(12, "Icon", AddIcon);
                    toolbar.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddParameter));
                    toolbar.CloseComponent();
                }
            }));
            // Key, input type, variable type, name and description columns; the last four read
            // from the TemplateVariable value.
            builder.AddAttribute(14, "DataGridColumns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<DataGridColumn<KeyValuePair<string, TemplateVariable>>>(15);
                columns.AddAttribute(16, "ColumnTitle", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterKey));
                columns.AddAttribute(17, "ModelProperty", (System.Linq.Expressions.Expression<Func<KeyValuePair<string, TemplateVariable>, object>>)(x => x.Key));
                columns.CloseComponent();

                columns.OpenComponent<DataGridColumn<KeyValuePair<string, TemplateVariable>>>(19);
                columns.AddAttribute(20, "ColumnTitle", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterType));
                columns.AddAttribute(21, "ModelProperty", (System.Linq.Expressions.Expression<Func<KeyValuePair<string, TemplateVariable>, object>>)(x => x.Value.Type));
                // Shows the enum value as localized text from NotificationTemplateLanguageModel
                // instead of its raw name.
                columns.AddAttribute(22, "DisplayTemplate", (RenderFragment<KeyValuePair<string, TemplateVariable>>)(context => cell =>
                {
                    cell.AddContent(23, localization.GetEnumAsString<NotificationTemplateLanguageModel, Velranex.Communication.Shared.InputType>(context.Value.Type));
                }));
                columns.CloseComponent();

                columns.OpenComponent<DataGridColumn<KeyValuePair<string, TemplateVariable>>>(25);
                columns.AddAttribute(26, "ColumnTitle", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterType));
                columns.AddAttribute(27, "ModelProperty", (System.Linq.Expressions.Expression<Func<KeyValuePair<string, TemplateVariable>, object>>)(x => x.Value.VariableType));
                columns.AddAttribute(28, "DisplayTemplate", (RenderFragment<KeyValuePair<string, TemplateVariable>>)(context => cell =>
                {
                    cell.AddContent(29, localization.GetEnumAsString<NotificationTemplateLanguageModel, InputVariableType>(context.Value.VariableType));
                }));
                columns.CloseComponent();

                columns.OpenComponent<DataGridColumn<KeyValuePair<string, TemplateVariable>>>(31);
                columns.AddAttribute(32, "ColumnTitle", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterName));
                columns.AddAttribute(33, "ModelProperty", (System.Linq.Expressions.Expression<Func<KeyValuePair<string, TemplateVariable>, object>>)(x => x.Value.Name));
                columns.AddAttribute(34, "DisplayTemplate", (RenderFragment<KeyValuePair<string, TemplateVariable>>)(context => cell =>
                {
                    // Name is cast to a language-to-text dictionary and renders one row per
                    // language, each row a flag image followed by the text. With Name holding en
                    // and de, the cell shows two flagged lines.
                    foreach (var (lang, value) in (Dictionary<string, string>)context.Value.Name)
                    {
                        cell.OpenComponent<MudStack>(35);
                        cell.AddAttribute(36, "Row", true);
                        cell.AddAttribute(37, "ChildContent", (RenderFragment)(stack =>
                        {
                            stack.OpenComponent<MudImage>(38);
                            stack.AddAttribute(39, "Class", "d-inline-flex ml-1 mr-3");
                            // The flag comes from a CultureInfo built from the dictionary key, so
                            // each key needs to be a culture name.
                            stack.AddAttribute(40, "Src", localization.GetLanguageFlagImagePath(new CultureInfo(lang)));
                            stack.AddAttribute(41, "Width", (int?)20);
                            stack.AddAttribute(42, "Height", (int?)20);
                            stack.AddAttribute(43, "Elevation", 0);
                            stack.CloseComponent();
                            stack.OpenComponent<MudText>(45);
                            stack.AddAttribute(46, "ChildContent", (RenderFragment)(text => text.AddContent(47, value)));
                            stack.CloseComponent();
                        }));
                        cell.CloseComponent();
                    }
                }));
                columns.CloseComponent();

                columns.OpenComponent<DataGridColumn<KeyValuePair<string, TemplateVariable>>>(49);
                columns.AddAttribute(50, "ColumnTitle", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterDescription));
                columns.AddAttribute(51, "ModelProperty", (System.Linq.Expressions.Expression<Func<KeyValuePair<string, TemplateVariable>, object>>)(x => x.Value.Description));
                columns.AddAttribute(52, "DisplayTemplate", (RenderFragment<KeyValuePair<string, TemplateVariable>>)(context => cell =>
                {
                    // Unlike Name, Description is checked for null, and a null description leaves
                    // the cell empty.
                    if (context.Value.Description is not null)
                    {
                        foreach (var (lang, value) in (Dictionary<string, string>)context.Value.Description)
                        {
                            cell.OpenComponent<MudStack>(53);
                            cell.AddAttribute(54, "Row", true);
                            cell.AddAttribute(55, "ChildContent", (RenderFragment)(stack =>
                            {
                                stack.OpenComponent<MudImage>(56);
                                stack.AddAttribute(57, "Class", "d-inline-flex ml-1 mr-3");
                                stack.AddAttribute(58, "Src", localization.GetLanguageFlagImagePath(new CultureInfo(lang)));
                                stack.AddAttribute(59, "Width", (int?)20);
                                stack.AddAttribute(60, "Height", (int?)20);
                                stack.AddAttribute(61, "Elevation", 0);
                                stack.CloseComponent();
                                stack.OpenComponent<MudText>(63);
                                stack.AddAttribute(64, "ChildContent", (RenderFragment)(text => text.AddContent(65, value)));
                                stack.CloseComponent();
                            }));
                            cell.CloseComponent();
                        }
                    }
                }));
                columns.CloseComponent();
            }));
            // Row actions are edit, delete and copy for the row's key/value pair, rendered only
            // when not Disabled.
            builder.AddAttribute(66, "DataGridRowActions", (RenderFragment<KeyValuePair<string, TemplateVariable>>)(context => actions =>
            {
                if (!Disabled)
                {
                    actions.OpenComponent<MudIconButton>(67);
                    actions.AddAttribute(68, "Icon", EditIcon);
                    actions.AddAttribute(69, "DropShadow", false);
                    actions.AddAttribute(70, "Size", Size.Small);
                    actions.AddAttribute(71, "Color", Color.Info);
                    actions.AddAttribute(72, "Variant", Variant.Outlined);
                    // Each lambda captures its row's context, so a click acts on that row's entry.
                    actions.AddAttribute(73, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(() => EditParameter(context))));
                    actions.CloseComponent();

                    actions.OpenComponent<MudIconButton>(75);
                    actions.AddAttribute(76, "Icon", DeleteIcon);
                    actions.AddAttribute(77, "DropShadow", false);
                    actions.AddAttribute(78, "Size", Size.Small);
                    actions.AddAttribute(79, "Color", Color.Error);
                    actions.AddAttribute(80, "Variant", Variant.Outlined);
                    actions.AddAttribute(81, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(() => DeleteParameter(context.Key))));
                    actions.CloseComponent();

                    actions.OpenComponent<MudIconButton>(83);
                    actions.AddAttribute(84, "Icon", CopyIcon);
                    actions.AddAttribute(85, "DropShadow", false);
                    actions.AddAttribute(86, "Size", Size.Small);
                    actions.AddAttribute(87, "Color", Color.Default);
                    actions.AddAttribute(88, "Variant", Variant.Outlined);
                    actions.AddAttribute(89, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(() => CopyToClipboard(context.Key))));
                    actions.CloseComponent();
                }
            }));
            // Stores the rendered grid so the handlers and OnParametersSetAsync can ask it to
            // re-query DataSource.
            builder.AddComponentReferenceCapture(90, value => dataGrid = (IDataGrid<KeyValuePair<string, TemplateVariable>>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Takes the first language snapshot. OnParametersSetAsync reads _supportedLangs, so it
        /// must be set before that method runs.
        /// </summary>
        protected override void OnInitialized()
        {
            _supportedLangs = SupportedLanguages;
        }

        protected override async Task OnParametersSetAsync()
        {
            // True when the counts differ, or when each side has a language missing from the
            // other. For example, old en,de and new en,fr have equal counts and each side has one
            // missing, so the result is true. Old en,de and new de,en gives false, because order
            // is ignored.
            bool languageChanged = _supportedLangs.Count() != SupportedLanguages.Count() || (_supportedLangs.Any(x => !SupportedLanguages.Any(y => x == y)) && SupportedLanguages.Any(x => !_supportedLangs.Any(y => x == y)));
            if (languageChanged)
            {
                _supportedLangs = SupportedLanguages;
                // Stores the new list first, so the next parameter pass compares against it.
                await dataGrid.RefreshData();
            }
        }

        private async Task AddParameter()
        {
            // Adding stops when Data holds exactly 20 entries; in that case a warning toast is
            // shown and no dialog opens.
            if (Data?.Count == 20)
            {
                popupService.ShowToast<MassNotificationSendLanguageModel>(ToastType.Warning, x => x.Components.ManualParameter.MaxCountHasRached);
                // Requests a re-render after the toast.
                StateHasChanged();
                return;
            }

            // New variables start with one empty entry per supported language in both Name and
            // Description. Languages en and de give the pairs en to empty text and de to empty
            // text.
            TemplateVariable templateVariable = new()
            {
                Name = new LocalizedString(SupportedLanguages.ToDictionary(x => x, _ => string.Empty)),
                Description = new LocalizedString(SupportedLanguages.ToDictionary(x => x, _ => string.Empty))
            };

            PopupDialogResult result;
            (string key, TemplateVariable? value)? parameter;
            (result, parameter) = await popupService.ShowDialog<ManualParametersEditor, (string key, TemplateVariable? templateVariable)>(
                    parameters: new Dictionary<string, object?>
                    {
                        { nameof(ManualParametersEditor.Data), (string.Empty, templateVariable) },
                        { nameof(ManualParametersEditor.ParameterKeys), Data?.Keys.ToList() ?? new List<string>() }
                    });

            // Only a Yes answer with a returned pair changes anything; any other result leaves
            // Data untouched.
            if (result == PopupDialogResult.Yes && parameter != null)
            {
                if (Data == null)
                    Data = new Dictionary<string, TemplateVariable>();

                // Dictionary.Add throws if the returned key is already present in Data.
                Data.Add(parameter.Value.key, parameter.Value.value);
                // The parent is notified before the grid refresh, and the grid then re-reads the
                // mutated Data.
                await DataChanged.InvokeAsync(Data);
                await dataGrid.RefreshData();
            }
        }

        private async Task EditParameter(KeyValuePair<string, TemplateVariable> param)
        {
            PopupDialogResult result;
            (string key, TemplateVariable? value)? parameter;
            (result, parameter) = await popupService.ShowDialog<ManualParametersEditor, (string key, TemplateVariable? templateVariable)>(
                    parameters: new Dictionary<string, object?>
                    {
                        { nameof(ManualParametersEditor.Data), (param.Key, param.Value) },
                        { nameof(ManualParametersEditor.ParameterKeys), Data?.Keys.ToList() ?? new List<string>() }
                    });

            if (result == PopupDialogResult.Yes && parameter != null)
            {
                if (Data == null)
                    Data = new Dictionary<string, TemplateVariable>();
                else
                    Data.Remove(param.Key);

                Data.Add(parameter.Value.key, parameter.Value.value);
                await DataChanged.InvokeAsync(Data);
                await dataGrid.RefreshData();
            }
        }

        private void DeleteParameter(string key)
        {
            // Removes the row's key, notifies the parent and refreshes the grid. Neither call is
            // awaited, so the method returns before they complete.
            Data.Remove(key);
            DataChanged.InvokeAsync(Data);
            dataGrid.RefreshData();
        }

        private void CopyToClipboard(string key)
        {
            // Copies the template placeholder for the key: key city becomes
            // {{ManualParameters.city}}. An information toast then confirms the copy.
            jsService.CopyToClipboard("{{ManualParameters." + key + "}}");
            popupService.ShowToast<CoreLanguageModel>(ToastType.Information, x => x.General.CopyToClipboard);
        }
    }
}
