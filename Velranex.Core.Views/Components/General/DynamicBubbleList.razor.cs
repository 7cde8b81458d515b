/*
 * Renders a titled outlined panel with one button per list item and, when editing is allowed, an
 * add button, then writes the result of a popup dialog back into that list. Every button calls
 * OpenDialog. An item button passes its own item, and the add button passes a default value.
 * OpenDialog replaces, removes or appends an element in Values in place, depending on whether the
 * original and returned values are null. No change event is raised, so the caller sees edits only
 * through the shared list instance.
 */
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.General;
/// <summary>
/// TDialog is the form dialog type that the popup service opens for a single TData; it must derive
/// from DynamicFormDialogBase.
/// </summary>
public class DynamicBubbleList<TData, TDialog> : ComponentBase
    where TDialog : DynamicFormDialogBase {

    /// <summary>Текущий список</summary>
    [Parameter] public List<TData>? Values { get; set; }

    /// <summary>
    /// Produces each item's button caption; it is invoked once per item on every render, so it must
    /// be set whenever Values has items.
    /// </summary>
    [Parameter] public Func<TData, string>? TextKey { get; set; }

    [Inject] private PopupService popupService { get; set; } = null!;


    /// <summary>
    /// When true, item buttons render disabled, the add button is not rendered, and the dialog
    /// itself is opened in disabled mode.
    /// </summary>
    [Parameter] public bool Disabled { get; set; }

    /// <summary>Заголовок списка</summary>
    [Parameter] public string Title { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Outlined", true);
        builder.AddAttribute(2, "Class", "pa-4");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paperBuilder => {
            paperBuilder.OpenComponent<MudText>(4);
            paperBuilder.AddAttribute(5, "Class", "mb-2");
            paperBuilder.AddAttribute(6, "Typo", Typo.subtitle2);
            paperBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(8, Title)));
            paperBuilder.CloseComponent();

            if (Values is not null) {
                foreach (var element in Values) {
                    paperBuilder.OpenComponent<MudButton>(9);
                    paperBuilder.AddAttribute(10, "Class", "ma-2");
                    paperBuilder.AddAttribute(11, "Variant", Variant.Outlined);
                    paperBuilder.AddAttribute(12, "Color", Color.Info);
                    // The lambda captures the loop variable, so each button opens the dialog for
                    // its own item.
                    paperBuilder.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialog(element)));
                    paperBuilder.AddAttribute(14, "Disabled", Disabled);
                    paperBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(16, TextKey!.Invoke(element))));
                    paperBuilder.CloseComponent();
                }
            }

            if (!Disabled) {
                paperBuilder.OpenComponent<MudIconButton>(17);
                paperBuilder.AddAttribute(18, "Icon", Icons.Material.Filled.Add);
                paperBuilder.AddAttribute(19, "Color", Color.Info);
                paperBuilder.AddAttribute(20, "Class", "ma-2");
                paperBuilder.AddAttribute(21, "Variant", Variant.Filled);
                paperBuilder.AddAttribute(22, "DisableElevation", true);
                paperBuilder.AddAttribute(23, "Size", Size.Small);
                // For reference types, default is null, and OpenDialog treats a null selected
                // element as adding a new item.
                paperBuilder.AddAttribute(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialog(default!)));
                paperBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>Открытие диалгового окна</summary>
    private async Task OpenDialog(TData selectedElement) {

        (PopupDialogResult result, var temp) = await popupService.ShowDialog<TData, TDialog>(new DialogSettings<TData> {
            Value = selectedElement,
            Title = Title,
            Disabled = Disabled
        });

        // Any result except the close button is applied. The branch depends on which values are
        // null: original A with returned A2 puts A2 at A's index, A with null removes A, and null
        // with B appends B.
        if (result != PopupDialogResult.CloseButton) {
            //Если исходный элемент не нул, то это редактирование
            if (selectedElement is not null && temp is not null) {
                // IndexOf returns the first equal element, so with duplicates only the first match
                // is replaced.
                Values![Values!.IndexOf(selectedElement!)] = temp;
                return;
            }

            //Значит это было удаление
            if (selectedElement is not null && temp is null) {
                Values!.Remove(selectedElement!);
                return;
            }

            //Добавление
            if (selectedElement is null && temp is not null) {
                if (Values is null) {
                    // A missing list is created here so that the first added item has somewhere to
                    // go.
                    Values = new List<TData>();
                }
                Values!.Add(temp);
            }
        }
    }
}
