/*
 * Backs a dialog where the user picks one tag from a supplied list and runs a parent-provided add
 * or delete action on it. Deletion first asks for confirmation through the popup service, and the
 * dialog closes only when the action reports success.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.ViewLogic;
using Velranex.Tag.Models;
using Velranex.Tag.Models.Language;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Tag.Views.Components
{
    public partial class AddRemoveUserTag
    {
        [Parameter]
        public TagActionType ActionType { get; set; }

        [CascadingParameter] MudDialogInstance MudDialog { get; set; } = new();
        [Inject] private PopupService popupService { get; set; } = default!;
        [Inject] private ILocalizationService localization { get; set; } = default!;
        /// <summary>
        /// The default always returns false, so without a supplied action the dialog never closes.
        /// </summary>
        [Parameter, EditorRequired] public Func<Models.Tag, Task<bool>> DialogAction { get; set; }
            = new((Models.Tag t) => Task.FromResult(false));
        [Parameter] public IEnumerable<Models.Tag> TagList { get; set; } = new List<Models.Tag>();

        private Models.Tag selectedTag = default!;

        protected override void OnInitialized()
        {
            // First throws on an empty TagList, so callers must pass at least one tag.
            selectedTag = TagList.First();
        }

        private async Task DoTagAction()
        {
            if (ActionType == TagActionType.Delete)
            {
                var result = await popupService.ShowMessageDialog(Core.Models.General.Popup.DialogType.Deletion);
                // Only a Failure result cancels; any other result continues to the action.
                if (result == Core.Models.General.Popup.PopupDialogResult.Failure) return;
            }
            var success = await DialogAction(selectedTag);
            // On false the dialog stays open, letting the user retry.
            if (success) MudDialog.Close();
        }

        private string headerText => ActionType == TagActionType.Add 
            ? localization.GetString<TagLanguageModel>(x => x.Pages.Tags.NewTag)
            : localization.GetString<TagLanguageModel>(x => x.Pages.Tags.DeleteTag);

        public enum TagActionType
        {
            Add,
            Delete

        }
    }
}
