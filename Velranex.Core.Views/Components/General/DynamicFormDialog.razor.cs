/*
 * Hosts an arbitrary item form inside a MudBlazor dialog and edits a working copy, so the incoming
 * value is untouched unless the user saves. OnInitialized sets the dialog options and chooses the
 * working item. It uses a clone of Value for editing or DefaultValue for creation, and this choice
 * also decides whether Delete is offered. The caller's DialogContent renders against TempElement,
 * wrapped in a MudForm driven by the Validator when one is given. Save reports TempElement through
 * ValueChanged, validates if needed and closes with the item as the result. Delete asks for
 * confirmation and then reports and returns default, while Cancel closes without data.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Validators.Base;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;

namespace Velranex.Core.Views.Components.General {
    /// <summary>
    /// TItem is limited to reference types so that a null item can mean both no selection and a
    /// deletion result.
    /// </summary>
    public class DynamicFormDialog<TItem> : ComponentBase where TItem : class {
        /// <summary>
        /// The hosting dialog instance; when it is null, the option setup and every close call are
        /// skipped.
        /// </summary>
        [Parameter] public MudDialogInstance? MudDialog { get; set; }

        [Inject] private PopupService popupService { get; set; } = null!;
        [Inject] private ILocalizationService localization { get; set; } = null!;

        /// <summary>
        /// Вставляемая в диалоговое окно форма
        /// </summary>
        [Parameter] public RenderFragment<TItem>? DialogContent { get; set; }

        /// <summary>
        /// Входной элемент
        /// </summary>
        [Parameter] public TItem? Value { get; set; }

        /// <summary>
        /// Необходмо для того, чтобы получить выбранный элемент
        /// </summary>
        [Parameter] public EventCallback<TItem> ValueChanged { get; set; }

        /// <summary>
        /// Выбранный элемент при создании нового
        /// </summary>
        [Parameter] public TItem? DefaultValue { get; set; }

        ///<summary> Заголовок окна</summary>  
        [Parameter] public string? Title { get; set; }

        /// <summary>
        /// Параметр для запрета работы с элементов (просмотр информации)
        /// </summary>
        [Parameter] public bool Disabled { get; set; }

        /// <summary>
        /// Скрыть кнопки "Сохранить", "Отмена"
        /// </summary>
        [Parameter] public bool HiddenButtons { get; set; }

        /// <summary>
        /// Сообщение при удалении
        /// </summary>
        [Parameter] public LocalizedString? DeleteMessage { get; set; }

        /// <summary>
        /// When set, the content is wrapped in a MudForm that validates through this validator, and
        /// Save closes the dialog only once the form is valid.
        /// </summary>
        [Parameter] public ValidatorBase<TItem>? Validator { get; set; }

        /// <summary>
        /// Working copy that the inserted form edits. When buttons are hidden and editing is
        /// allowed, the setter reports every assignment through ValueChanged at once, because no
        /// Save button exists to do it; this also fires for the assignment in OnInitialized. The
        /// InvokeAsync task is not awaited.
        /// </summary>
        public TItem? TempElement {
            get {
                return tempElement;
            }
            set {
                tempElement = value;
                if (HiddenButtons && !Disabled) {
                    ValueChanged.InvokeAsync(value);
                }
            }
        }

        /// <summary>Максимальная ширина окна</summary>
        [Parameter] public MaxWidth MaxWidth { get; set; } = MaxWidth.Large;

        /// <summary>
        /// Assigned only by the reference capture in the validator branch of the render, which is
        /// the only branch where Save reads it.
        /// </summary>
        private MudBlazor.MudForm? form;
        /// <summary>Ошибки формы</summary>
        [Parameter] public string?[] Errors { get; set; } = Array.Empty<string>();

        [Parameter] public EventCallback<string[]> ErrorsChanged { get; set; }
        /// <summary>
        /// Keeps the local error list in step with the form before forwarding it to the parent.
        /// </summary>
        private async Task OnErrorsChanged(string[] errors) {
            Errors = errors;
            await ErrorsChanged.InvokeAsync(errors);
        }

        /// <summary>
        /// Выбранный элемент для редактирования
        /// </summary>
        private TItem? tempElement;

        /// <summary>
        /// True only when the dialog was opened with an existing Value; it is the sole condition
        /// for showing the Delete button.
        /// </summary>
        private bool hasSelectedElement;

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DisableSidePadding", true);
            builder.AddAttribute(2, "TitleContent", (RenderFragment)(titleBuilder => {
                titleBuilder.OpenComponent<ContentHeader>(3);
                titleBuilder.AddAttribute(4, "HeaderText", Title);
                titleBuilder.CloseComponent();
            }));
            builder.AddAttribute(5, "DialogContent", (RenderFragment)(contentBuilder => {
                if (Validator is not null) {
                    contentBuilder.OpenComponent<MudBlazor.MudForm>(6);
                    contentBuilder.AddAttribute(7, "Model", TempElement);
                    // The method group is wrapped into the delegate shape MudForm expects for
                    // model validation: a model object and property name go in, and error messages
                    // come out.
                    contentBuilder.AddAttribute(8, "Validation", new Func<object, string, Task<IEnumerable<string>>>(Validator.ValidateValue));
                    contentBuilder.AddAttribute(9, "Errors", Errors);
                    contentBuilder.AddAttribute(10, "ErrorsChanged", EventCallback.Factory.Create<string[]>(this, OnErrorsChanged));
                    // A zero delay runs field validation immediately on each change instead of
                    // debouncing it.
                    contentBuilder.AddAttribute(11, "ValidationDelay", 0);
                    contentBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(formBuilder => {
                        formBuilder.OpenComponent<MudContainer>(13);
                        // DialogContent receives the working copy, so edits made in the inserted
                        // form land on TempElement rather than on Value.
                        formBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(containerBuilder => containerBuilder.AddContent(15, DialogContent!(TempElement!))));
                        formBuilder.CloseComponent();
                    }));
                    contentBuilder.AddComponentReferenceCapture(16, value => form = (MudBlazor.MudForm)value);
                    contentBuilder.CloseComponent();
                }
                else {
                    contentBuilder.OpenComponent<MudContainer>(17);
                    contentBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(containerBuilder => containerBuilder.AddContent(19, DialogContent!(TempElement!))));
                    contentBuilder.CloseComponent();
                }
            }));
            builder.AddAttribute(20, "DialogActions", (RenderFragment)(actionsBuilder => {
                // Delete and Save appear only in editable mode with visible buttons, while Cancel
                // is always rendered, so a read-only dialog can still be dismissed.
                if (!Disabled && !HiddenButtons) {
                    if (hasSelectedElement) {
                        actionsBuilder.OpenComponent<MudButton>(21);
                        actionsBuilder.AddAttribute(22, "DisableElevation", true);
                        actionsBuilder.AddAttribute(23, "Variant", Variant.Filled);
                        actionsBuilder.AddAttribute(24, "Color", Color.Error);
                        actionsBuilder.AddAttribute(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteElementButtonClick));
                        actionsBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(27, localization.GetString<CoreLanguageModel>(x => x.General.Delete))));
                        actionsBuilder.CloseComponent();
                    }
                    actionsBuilder.OpenComponent<MudButton>(28);
                    actionsBuilder.AddAttribute(29, "DisableElevation", true);
                    actionsBuilder.AddAttribute(30, "Variant", Variant.Filled);
                    actionsBuilder.AddAttribute(31, "Color", Color.Primary);
                    actionsBuilder.AddAttribute(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveElementButtonClick));
                    actionsBuilder.AddAttribute(33, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(34, localization.GetString<CoreLanguageModel>(x => x.General.Save))));
                    actionsBuilder.CloseComponent();
                }
                actionsBuilder.OpenComponent<MudButton>(35);
                actionsBuilder.AddAttribute(36, "DisableElevation", true);
                actionsBuilder.AddAttribute(37, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseElementButtonClick));
                actionsBuilder.AddAttribute(39, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(40, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Runs once per dialog instance, so the clone is made a single time and later re-renders
        /// do not reset unsaved edits. Cloning leaves the caller's Value unchanged if the dialog is
        /// cancelled.
        /// </summary>
        protected override void OnInitialized() {
            if (MudDialog is not null) {
                //Настройка диалогового окна
                //Если диалоговое окно откроется повторно, то ранние настройки применялись
                MudDialog.Options.BackdropClick = false;
                // The width comes from the MaxWidth parameter, which defaults to Large.
                MudDialog.Options.MaxWidth = MaxWidth;
                MudDialog.Options.Position = DialogPosition.TopCenter;

                //Включаем заданные настройки
                MudDialog.SetOptions(MudDialog.Options);
            }

            //Для вызова событий используется Value
            if (Value is not null) {
                //Флаг
                hasSelectedElement = true;
                //Создание "временного" элемента для дальнейшего редактирования
                TempElement = ObjectHelper.Clone(Value);
            }
            else {
                //390 Если сам элемент не задан, то используем "default"
                TempElement = DefaultValue;
                // Without a Value there is nothing to delete, so Delete stays hidden. DefaultValue
                // is used as is, without cloning.
                hasSelectedElement = false;
            }
        }

        /// <summary>
        /// Закрыть без сохранения
        /// </summary>
        private void CloseElementButtonClick() {
            // Closes with a cancelled result and no data, so nothing is written back.
            MudDialog?.Cancel();
        }

        /// <summary>
        /// Сохранить с возвратом обратно
        /// </summary>
        public async Task SaveElementButtonClick() {
            //Немного костыльный метод, который в отличии от остальных срабатывая однократно, 
            //а к примеру, если срабатывает на каждое нажатие ( можно в проект и перенести), то получается ошибка. 
            //Потому что каждый раз при нажатии временный элемент обнуляется.
            await ValueChanged.InvokeAsync(TempElement);


            // ValueChanged has already fired at this point, so the parent receives the working
            // copy even if validation then keeps the dialog open.
            if (Validator is not null) {
                // Validate runs all field rules and the form-level validation function and updates
                // IsValid and the displayed errors.
                await form!.Validate();
                //Если валидация запрещает пользователю продолжить работу, то нет возможности выйти.
                if (form.IsValid) {
                    if (MudDialog is not null) {
                        MudDialog.Close<TItem>(TempElement);
                    }
                }
            }
            else {
                if (MudDialog is not null) {
                    MudDialog.Close<TItem>(TempElement!);
                }
            }
        }



        /// <summary>
        /// Удалить элемент и обнулить Value в родительской компоненте с возвратом (по усмотрению)
        /// </summary>
        private async Task DeleteElementButtonClick() {
            // A caller-supplied message takes precedence; otherwise the shared localized
            // confirmation text is shown.
            var message = DeleteMessage ?? localization.GetLocalizedString<CoreLanguageModel>(x => x.Popups.ConfirmDeleteMessage);
            var result = await popupService.ShowMessageDialog(DialogType.QuestionYesNo, message);
            // Only an explicit Yes deletes; any other answer leaves the dialog open and its item
            // unchanged.
            if (result == PopupDialogResult.YesButton) {
                // The parent is told the item is gone before the dialog closes with no item as its
                // result.
                await ValueChanged.InvokeAsync(default);
                MudDialog?.Close<TItem>(default);
            }
        }
    }
}
