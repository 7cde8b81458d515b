/*
 * Wraps MudBlazor's dialog and snackbar services to show message dialogs, toasts, progress bars
 * and arbitrary component dialogs with localized defaults. Empty dialog titles and toast messages
 * are filled from CoreLanguageModel expressions registered in the constructor. The popup type
 * selects the icon color or snackbar severity through fixed lookup tables. Dialog methods await
 * the MudBlazor result and reduce it to PopupDialogResult, mapping Canceled to Cancel and anything
 * else to Confirm. Progress bars are not awaited; each one is stored under a new GUID handle,
 * which the caller must later pass to HideProgressBar to close it.
 */
using System.Linq.Expressions;
using Velranex.Core.Helpers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Color = MudBlazor.Color;
using Severity = MudBlazor.Severity;

namespace Velranex.Core.Views.ViewLogic
{
    public class PopupService
    {
        private readonly IDialogService dialogService;
        private readonly ILocalizationService localizationService;
        private readonly ISnackbar snackbar;
        /// <summary>
        /// Holds open progress dialogs keyed by the handle that CreateProgressBar returns; an entry
        /// stays until HideProgressBar removes it.
        /// </summary>
        private readonly Dictionary<string, IDialogReference> progressBars = new();
        /// <summary>
        /// Every ToastType passed to ShowToast must be a key here, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<ToastType, Severity> toastSeverities = new()
        {
            [ToastType.Information] = Severity.Info,
            [ToastType.Success] = Severity.Success,
            [ToastType.Warning] = Severity.Warning,
            [ToastType.Error] = Severity.Error
        };
        /// <summary>
        /// Every DialogType used by ShowMessageDialog needs an entry here, because the color lookup
        /// runs for all dialog types, Confirm included.
        /// </summary>
        private readonly Dictionary<DialogType, Color> popupIconColorPairs = new()
        {
            [DialogType.Information] = Color.Info,
            [DialogType.Warning] = Color.Warning,
            [DialogType.Error] = Color.Error,
            [DialogType.Success] = Color.Success,
            [DialogType.Confirm] = Color.Primary
        };
        /// <summary>
        /// The defaults are kept as expressions rather than strings, so the localization service
        /// resolves the text each time a popup is shown.
        /// </summary>
        private readonly Dictionary<DialogType, Expression<Func<CoreLanguageModel, string>>> defaultDialogTitles = new();
        private readonly Dictionary<ToastType, Expression<Func<CoreLanguageModel, string>>> defaultToastMessages = new();

        public PopupService(IDialogService dialogService, ILocalizationService localizationService, ISnackbar snackbar)
        {
            this.dialogService = dialogService;
            this.localizationService = localizationService;
            this.snackbar = snackbar;
            defaultDialogTitles.Add(DialogType.Information, x => x.Popups.Information);
            defaultDialogTitles.Add(DialogType.Warning, x => x.Popups.Warning);
            defaultDialogTitles.Add(DialogType.Error, x => x.Popups.Error);
            defaultDialogTitles.Add(DialogType.Success, x => x.Popups.Success);
            defaultDialogTitles.Add(DialogType.Confirm, x => x.Popups.Confirm);
            defaultToastMessages.Add(ToastType.Information, x => x.Popups.InformationMessage);
            defaultToastMessages.Add(ToastType.Success, x => x.Popups.SuccessMessage);
            defaultToastMessages.Add(ToastType.Warning, x => x.Popups.WarningMessage);
            defaultToastMessages.Add(ToastType.Error, x => x.Popups.ErrorMessage);
        }

        public async Task<PopupDialogResult> ShowMessageDialog(PopupSettings popupSettings, RenderFragment? messageRenderer = null)
        {
            // The defaults are written back into the caller's PopupSettings instance, so that
            // object keeps them if it is used again.
            if (string.IsNullOrEmpty(popupSettings.CancelButtonText))
            {
                popupSettings.CancelButtonText = localizationService.GetString<CoreLanguageModel>(x => x.General.Cancel);
            }
            if (string.IsNullOrEmpty(popupSettings.ConfirmButtonText))
            {
                popupSettings.ConfirmButtonText = localizationService.GetString<CoreLanguageModel>(x => x.General.Ok);
            }
            if (string.IsNullOrEmpty(popupSettings.Title))
            {
                // Throws KeyNotFoundException for a DialogType that has no registered default
                // title.
                popupSettings.Title = localizationService.GetString(defaultDialogTitles[popupSettings.Type]);
            }

            // The keys must match parameter names of MessageDialog, and the DialogType itself is
            // passed under the Icon key.
            DialogParameters parameters = new()
            {
                {"TitleText", popupSettings.Title},
                {"MessageText", popupSettings.Message},
                {"ConfirmButtonText", popupSettings.ConfirmButtonText},
                {"Icon", popupSettings.Type},
                {"MessageRenderer", messageRenderer}
            };
            if (popupSettings.Item != null)
            {
                parameters.Add("Item", popupSettings.Item);
            }
            // Only confirm dialogs are passed a cancel text, even though the default was filled in
            // for every type above.
            if (popupSettings.Type == DialogType.Confirm)
            {
                parameters.Add("CancelButtonText", popupSettings.CancelButtonText);
            }
            parameters.Add("Color", popupIconColorPairs[popupSettings.Type]);

            // Escape, backdrop clicks and the close button are all disabled, so the dialog can
            // only be ended from its own content. With no dialog service the call yields null, and
            // the method returns None.
            var dialog = dialogService?.Show<MessageDialog>(string.Empty, parameters, new DialogOptions()
            {
                CloseOnEscapeKey = false,
                MaxWidth = MaxWidth.ExtraSmall,
                NoHeader = true,
                BackdropClick = false,
                Position = DialogPosition.Center,
                CloseButton = false
            });
            if (dialog != null)
            {
                var result = await dialog.Result;
                // Any close that is not canceled counts as Confirm, whatever data the dialog
                // returns.
                return result.Canceled ? PopupDialogResult.Cancel : PopupDialogResult.Confirm;
            }
            return PopupDialogResult.None;
        }


        public async Task<PopupDialogResult> ShowMessageDialog(DialogType dialogType)
        {
            return await ShowMessageDialog(new PopupSettings()
            {
                Type = dialogType
            });
        }

        public async Task<PopupDialogResult> ShowMessageDialog<M>(DialogType dialogType, Expression<Func<M, string>> message, params object[] parameters) where M : LanguageModelBase
        {
            // The message is resolved with its format parameters before the settings are built;
            // the title and button texts still come from the defaults.
            return await ShowMessageDialog(
                new PopupSettings()
                {
                    Type = dialogType,
                    Message = localizationService.GetString(message, parameters),
                }
            );
        }

        public async Task<PopupDialogResult> ShowMessageDialog(DialogType dialogType, LocalizedString message)
        {
            return await ShowMessageDialog(
                new PopupSettings()
                {
                    Type = dialogType,
                    Message = localizationService.GetString(message),
                }
            );
        }

        /// <summary>
        /// Show toast message
        /// </summary>
        public void ShowToast(ToastSettings toastSettings)
        {
            if (string.IsNullOrEmpty(toastSettings.Message))
            {
                // Only Information, Success, Warning and Error have default messages, so any other
                // ToastType with an empty Message throws here.
                toastSettings.Message = localizationService.GetString(defaultToastMessages[toastSettings.Type]);
            }
            // The message is wrapped in MarkupString, so any HTML in it is rendered as markup
            // rather than shown as text. ManualClose maps to RequireInteraction, which keeps the
            // toast visible until the user dismisses it.
            snackbar.Add(new MarkupString(toastSettings.Message), toastSeverities[toastSettings.Type],
                x =>
                {
                    x.RequireInteraction = toastSettings.ManualClose;
                }, string.Empty);
        }

        /// <summary>
        /// Show toast message
        /// </summary>
        public void ShowToast(ToastType toastType)
        {
            ShowToast(new ToastSettings()
            {
                Type = toastType,
            });
        }

        /// <summary>
        /// Show toast message
        /// </summary>
        public void ShowToast<M>(ToastType toastType, Expression<Func<M, string>> message, params object[] parameters) where M : LanguageModelBase
        {
            ShowToast(new ToastSettings()
            {
                Type = toastType,
                Message = localizationService.GetString(message, parameters),
            });
        }

        /// <summary>
        /// Show toast message
        /// </summary>
        public void ShowToast(ToastType toastType, LocalizedString message)
        {
            ShowToast(new ToastSettings()
            {
                Type = toastType,
                Message = localizationService.GetString(message),
            });
        }

        #region ProgressBar
        public Task<string> ShowProgressBar()
        {
            // This overload passes no LoadingText parameter to the ProgressBar component.
            return CreateProgressBar();
        }

        public Task<string> ShowProgressBar<M>(Expression<Func<M, string>> loadingText) where M : LanguageModelBase
        {
            DialogParameters parameters = new();
            parameters.Add("LoadingText", localizationService.GetString(loadingText));
            return CreateProgressBar(parameters);
        }

        public Task<string> ShowProgressBar(LocalizedString loadingText)
        {
            DialogParameters parameters = new();
            parameters.Add("LoadingText", localizationService.GetString(loadingText));
            return CreateProgressBar(parameters);
        }

        /// <summary>
        /// The dialog is shown at once and never awaited; the returned task is already complete and
        /// carries the handle.
        /// </summary>
        private Task<string> CreateProgressBar(DialogParameters parameters = null)
        {
            // Unlike message dialogs, a progress bar can be closed with Escape, but its entry
            // stays in progressBars until HideProgressBar runs.
            var options = new DialogOptions()
            {
                CloseOnEscapeKey = true,
                MaxWidth = MaxWidth.ExtraSmall,
                NoHeader = true,
                BackdropClick = false,
                Position = DialogPosition.Center,
                CloseButton = false
            };
            IDialogReference dialog = parameters != null ? dialogService.Show<ProgressBar>(string.Empty, parameters, options) : dialogService.Show<ProgressBar>(string.Empty, options);
            // A fresh GUID for each call keeps handles unique, so Add does not collide even when
            // several bars are open.
            var handle = Guid.NewGuid().ToString();
            progressBars.Add(handle, dialog);
            return Task.FromResult(handle);
        }

        public Task HideProgressBar(string handle)
        {
            // An unknown handle, or one already hidden, throws KeyNotFoundException, so each
            // handle can be hidden only once.
            progressBars[handle].Close();
            progressBars.Remove(handle);
            return Task.CompletedTask;
        }
        #endregion ProgressBar

        #region Dynamic dialog
        public async Task<PopupDialogResult> ShowDialog<T>(string? title = null, Dictionary<string, object>? parameters = null) where T : ComponentBase
        {
            // Uses object as the value type, returns only the result and discards any data.
            return (await ShowDialog<T, object>(title, parameters)).result;
        }

        public async Task<(PopupDialogResult result, U? value)> ShowDialog<T, U>(string? title = null, Dictionary<string, object>? parameters = null) where T : ComponentBase
        {
            title ??= string.Empty;
            // Null arguments become empty values, so FromDictionary and Show always receive a
            // title and a parameter set.
            parameters ??= new Dictionary<string, object>();

            var dialogParameters = new DialogParameters().FromDictionary(parameters);
            var dialogResult = await dialogService.Show<T>(title, dialogParameters).Result;
            // Data is cast directly to U, so the dialog must close with a value of that type or
            // null. A cancel yields default.
            return dialogResult.Canceled ? (PopupDialogResult.Cancel, default(U?)) : (PopupDialogResult.Confirm, (U?)dialogResult.Data);
        }

        public async Task<(PopupDialogResult result, U? value)> ShowDialog<T, U>(DialogOptions dialogOptions, string? title = null, Dictionary<string, object>? parameters = null) where T : ComponentBase
        {
            title ??= string.Empty;
            parameters ??= new Dictionary<string, object>();

            var dialogParameters = new DialogParameters().FromDictionary(parameters);
            // Works like the overload above, but with caller-supplied options instead of
            // MudBlazor's defaults.
            var dialogResult = await dialogService.Show<T>(title, dialogParameters, dialogOptions).Result;
            return dialogResult.Canceled ? (PopupDialogResult.Cancel, default(U?)) : (PopupDialogResult.Confirm, (U?)dialogResult.Data);
        }

        public async Task<(PopupDialogResult result, T? value)> ShowDialog<T, D>(DialogSettings<T> dialogSettings) where D : DynamicFormDialogBase
        {
            // Supplies Delegate? as the callback type and leaves the callback null.
            return await ShowDialog<T, D, Delegate?>(dialogSettings);
        }

        public async Task<(PopupDialogResult result, T? value)> ShowDialog<T, D, E>(DialogSettings<T> dialogSettings, E? eventCallback = default) where D : DynamicFormDialogBase<E> where E : Delegate?
        {
            // These names must match the parameters of dialog component D, and the callback is
            // passed even when it is null.
            DialogParameters parameters = new()
            {
                { "Value", dialogSettings.Value },
                { "Title", dialogSettings.Title },
                { "Disabled", dialogSettings.Disabled },
                { "ReadOnly", dialogSettings.ReadOnly },
                { "OnEventCallback", eventCallback },
            };
            var dialogResult = await dialogService.Show<D>(string.Empty, parameters).Result;

            if (dialogResult.Canceled)
            {
                return (PopupDialogResult.Cancel, default);
            }
            // Data is cast to T, so D must close with a T or with null.
            return (PopupDialogResult.Confirm, (T?)dialogResult.Data);
        }

        #endregion
    }
}
