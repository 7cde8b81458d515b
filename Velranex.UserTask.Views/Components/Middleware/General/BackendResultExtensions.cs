/*
 * Lets a view show a standard success message straight from a BackendResult, as
 * response.ShowDefaultSuccessMessage(popupService). Each method passes the result and the popup
 * service unchanged to the matching DefaultErrorProvider method and returns its task, so awaiting
 * it waits for that provider.
 */
using Velranex.Core.Models.General;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.UserTask.Views.Components.Middleware.General
{
    /// <summary>
    /// The default success toasts of DefaultErrorProvider, called on a backend result.
    /// </summary>
    public static class BackendResultExtensions
    {
        /// <summary>
        /// The general variant; the three below are for create, edit and delete results.
        /// </summary>
        public static Task ShowDefaultSuccessMessage(this BackendResult response, PopupService popupService)
            => DefaultErrorProvider.ShowDefaultSuccessMessage(response, popupService);

        public static Task ShowDefaultCreateSuccessMessage(this BackendResult response, PopupService popupService)
            => DefaultErrorProvider.ShowDefaultCreateSuccessMessage(response, popupService);

        public static Task ShowDefaultEditSuccessMessage(this BackendResult response, PopupService popupService)
            => DefaultErrorProvider.ShowDefaultEditSuccessMessage(response, popupService);

        public static Task ShowDefaultDeleteSuccessMessage(this BackendResult response, PopupService popupService)
            => DefaultErrorProvider.ShowDefaultDeleteSuccessMessage(response, popupService);
    }
}
