/*
 * Edits a user task in a MudBlazor dialog, creating a new task when no Model is passed and
 * updating the given one otherwise. On initialization the component fills a working object, either
 * a copy of Model or defaults for a new task, and turns off Escape, backdrop click and the close
 * button on the dialog. The render tree is built by hand: each Build method emits one region, and
 * every input writes straight back into the working object through its change callback. Save
 * validates the captured form, calls the task service, and closes the dialog with the working
 * object only when the service returns a non-null result.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.General.EnumSelect;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Core.Views.ViewLogic;
using Velranex.UserTask.Interfaces;
using Velranex.UserTask.Models;
using Velranex.UserTask.Models.Language;
using Velranex.UserTask.Shared;
using Velranex.UserTask.Views.Components.Middleware.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Linq.Expressions;

namespace Velranex.UserTask.Views.Components
{
    public class UserTaskDialog : ComponentBase
    {
        /// <summary>
        /// Markup for the hard-deadline toggle: this one is shown while HardDeadline is false, and
        /// CheckedIcon while it is true.
        /// </summary>
        private const string UncheckedIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/>";
        private const string CheckedIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 7c-2.76 0-5 2.24-5 5s2.24 5 5 5 5-2.24 5-5-2.24-5-5-5zm0-5C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/>";

        /// <summary>
        /// Supplied by the enclosing dialog service as a cascading value. It is already set when
        /// OnInitialized runs, which SetDialogOptions relies on.
        /// </summary>
        [CascadingParameter] MudDialogInstance MudDialog { get; set; }

        [Inject] private PopupService PopupService { get; set; }

        [Inject] private IUserTaskService UsertaskService { get; set; }

        [Inject] private ILocalizationService localization { get; set; }

        /// <summary>
        /// Null means create mode. When it is set, it is kept unmodified and passed to Update
        /// together with the edited copy.
        /// </summary>
        [Parameter] public Models.UserTask Model { get; set; }

        /// <summary>
        /// Used only in create mode, as the owner of the new task.
        /// </summary>
        [Parameter] public int UserId { get; set; }

        /// <summary>
        /// Assigned by the reference capture in BuildDialogContent after the first render. Confirm
        /// can only be reached from a rendered button, so the field is set by then.
        /// </summary>
        private MudForm dataForm = null!;

        /// <summary>
        /// Set once in SetData. It makes Confirm choose between Create and Update.
        /// </summary>
        private bool isCreate = false;
        /// <summary>
        /// Drives the PageLoad indicator while a service call is pending.
        /// </summary>
        private bool isLoading = false;

        /// <summary>
        /// Working object bound to every input. It is replaced by a clone in edit mode, and in
        /// create mode this new instance is used as is.
        /// </summary>
        private Models.UserTask data = new Models.UserTask();

        protected override void OnInitialized()
        {
            // SetData must run before the first render, because the inputs read their values from
            // data.
            SetData();
            SetDialogOptions();
            base.OnInitialized();
        }

        private void SetData()
        {
            if (Model is not null)
            {
                // The form edits a clone, so a cancelled dialog leaves the caller's Model
                // untouched. Model is still kept, because Update uses it.
                data = ObjectHelper.Clone(Model);
                isCreate = false;
                return;
            }

            // Create mode: StartTime defaults to the current local time, so the required start
            // picker starts filled. All other fields keep the model's defaults.
            isCreate = true;
            data.StartTime = DateTime.Now;
            data.UserId = UserId;

        }

        private void SetDialogOptions()
        {
            // With Escape, backdrop click and the close button all turned off, this component
            // closes the dialog only through Cancel or a successful Confirm, so edits are not lost
            // by an accidental click.
            var options = new DialogOptions()
            {
                CloseOnEscapeKey = false,
                BackdropClick = false,
                Position = DialogPosition.TopCenter,
                CloseButton = false
            };

            MudDialog.SetOptions(options);
        }

        /// <summary>
        /// Cancels the action and closes this dialog window.
        /// </summary>
        private void Cancel() { MudDialog.Cancel(); }

        /// <summary>
        /// Confirms the data and excutes user task request. If request is successfull, this dialog will be closed.
        /// </summary>
        private async Task Confirm()
        {
            // If validation fails, nothing else happens and the dialog stays open so the user can
            // correct the form.
            await dataForm.Validate();

            if (dataForm.IsValid)
            {
                // Confirm runs as an event callback, so the component re-renders while the service
                // call is awaited and the loading indicator appears.
                isLoading = true;
                bool isSuccessful = false;

                if (isCreate)
                {
                    // A non-null return counts as success. The lambda is handed to the service,
                    // which calls it with its response object to show the create message.
                    isSuccessful = await UsertaskService.Create(data, resp => resp.ShowDefaultCreateSuccessMessage(PopupService)) is not null;
                }
                else
                {
                    // The original Model and the edited data are passed side by side, together
                    // with the entry id taken from the original.
                    isSuccessful = await UsertaskService.Update(Model.EntryId, Model, data, default, default, resp => resp.ShowDefaultEditSuccessMessage(PopupService)) is not null;
                }

                // Reset before the success check so that a failed save clears the indicator. The
                // dialog then stays open with the user's input intact.
                isLoading = false;

                if (!isSuccessful)
                {
                    return;
                }

                // The dialog result carries data, the values that were saved, on both create
                // and edit.
                MudDialog.Close(DialogResult.Ok(data));
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The dialog's three slots are each filled by a separate method. The sequence numbers
            // only need to be unique and rising within each fragment, which is why every Build
            // method restarts at 0.
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)BuildTitleContent);
            builder.AddAttribute(2, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.AddAttribute(3, "DialogActions", (RenderFragment)BuildDialogActions);
            builder.CloseComponent();
        }

        private void BuildTitleContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ContentHeader>(0);
            builder.AddAttribute(1, "HeaderText", localization.GetString<UserTaskLanguageModel>(x => x.RowDetails.Title));
            builder.CloseComponent();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageLoad>(0);
            builder.AddAttribute(1, "IsLoading", isLoading);
            // Lets PageLoad write a changed loading state back into this component.
            builder.AddAttribute(2, "IsLoadingChanged", EventCallback.Factory.Create<bool>(this, value => isLoading = value));
            builder.CloseComponent();

            builder.OpenComponent<MudForm>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildFormContent);
            // Captures the form instance that Confirm validates. It is called again whenever the
            // form component is re-created.
            builder.AddComponentReferenceCapture(5, value => dataForm = (MudForm)value);
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(0);
            builder.AddAttribute(1, "Label", localization.GetString<UserTaskLanguageModel>(x => x.ColumnNames.Title));
            // The For expression ties the field to data.Title so the form can validate it.
            // Together with Required, it blocks saving while the title is empty.
            builder.AddAttribute(2, "For", (Expression<Func<string>>)(() => data.Title));
            builder.AddAttribute(3, "Margin", Margin.Dense);
            builder.AddAttribute(4, "Variant", Variant.Outlined);
            builder.AddAttribute(5, "Required", true);
            builder.AddAttribute(6, "Value", data.Title);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, value => data.Title = value));
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(8);
            builder.AddAttribute(9, "Class", "mt-4");
            builder.AddAttribute(10, "Label", localization.GetString<UserTaskLanguageModel>(x => x.RowDetails.Description));
            // Only Description is given this converter. Title is bound as a plain string.
            builder.AddAttribute(11, "Converter", InputConverters.StringToStingNullableConverter);
            builder.AddAttribute(12, "For", (Expression<Func<string>>)(() => data.Description));
            builder.AddAttribute(13, "Margin", Margin.Dense);
            builder.AddAttribute(14, "Variant", Variant.Outlined);
            builder.AddAttribute(15, "Value", data.Description);
            builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => data.Description = value));
            builder.CloseComponent();

            builder.OpenComponent<MudGrid>(17);
            builder.AddAttribute(18, "Class", "mt-4");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)BuildClassificationGrid);
            builder.CloseComponent();

            builder.OpenComponent<MudGrid>(20);
            builder.AddAttribute(21, "ChildContent", (RenderFragment)BuildTimeGrid);
            builder.CloseComponent();

            // Emitted with a margin class but no content.
            builder.OpenComponent<MudGrid>(22);
            builder.AddAttribute(23, "Class", "mt-4");
            builder.CloseComponent();
        }

        private void BuildClassificationGrid(RenderTreeBuilder builder)
        {
            // Each item spans 12 columns on extra-small screens and 4 from sm up, so 12 / 4 = 3
            // controls share one row on wider screens.
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "xs", 12);
            builder.AddAttribute(2, "sm", 4);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(typeBuilder =>
            {
                // Two-way binding: SelectedValue shows data.Type and the changed callback writes
                // the choice back. The priority select below follows the same pattern.
                typeBuilder.OpenComponent<EnumSelect<UserTaskType, UserTaskLanguageModel>>(0);
                typeBuilder.AddAttribute(1, "Label", localization.GetString<UserTaskLanguageModel>(x => x.ColumnNames.Type));
                typeBuilder.AddAttribute(2, "Variant", Variant.Outlined);
                typeBuilder.AddAttribute(3, "SelectedValue", data.Type);
                typeBuilder.AddAttribute(4, "SelectedValueChanged", EventCallback.Factory.Create<UserTaskType>(this, value => data.Type = value));
                typeBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(4);
            builder.AddAttribute(5, "xs", 12);
            builder.AddAttribute(6, "sm", 4);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(priorityBuilder =>
            {
                priorityBuilder.OpenComponent<EnumSelect<UserTaskPriority, UserTaskLanguageModel>>(0);
                priorityBuilder.AddAttribute(1, "Label", localization.GetString<UserTaskLanguageModel>(x => x.ColumnNames.Priority));
                priorityBuilder.AddAttribute(2, "Variant", Variant.Outlined);
                priorityBuilder.AddAttribute(3, "SelectedValue", data.Priority);
                priorityBuilder.AddAttribute(4, "SelectedValueChanged", EventCallback.Factory.Create<UserTaskPriority>(this, value => data.Priority = value));
                priorityBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(8);
            builder.AddAttribute(9, "xs", 12);
            builder.AddAttribute(10, "sm", 4);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(deadlineBuilder =>
            {
                // Bound to data.HardDeadline, with the icon and color switching between the
                // unchecked and checked states. The span that follows labels it, because the
                // button has no text.
                deadlineBuilder.OpenComponent<MudToggleIconButton>(0);
                deadlineBuilder.AddAttribute(1, "Icon", UncheckedIcon);
                deadlineBuilder.AddAttribute(2, "Color", Color.Default);
                deadlineBuilder.AddAttribute(3, "ToggledIcon", CheckedIcon);
                deadlineBuilder.AddAttribute(4, "ToggledColor", Color.Primary);
                deadlineBuilder.AddAttribute(5, "Toggled", data.HardDeadline);
                deadlineBuilder.AddAttribute(6, "ToggledChanged", EventCallback.Factory.Create<bool>(this, value => data.HardDeadline = value));
                deadlineBuilder.CloseComponent();

                deadlineBuilder.OpenElement(7, "span");
                deadlineBuilder.AddContent(8, localization.GetString<UserTaskLanguageModel>(x => x.ColumnNames.HardDeadline));
                deadlineBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }

        private void BuildTimeGrid(RenderTreeBuilder builder)
        {
            // Both pickers take half the row (sm 6) on wider screens and the full width on
            // extra-small ones.
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "xs", 12);
            builder.AddAttribute(2, "sm", 6);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(startBuilder =>
            {
                startBuilder.OpenComponent<VelranexDateTimePicker>(0);
                startBuilder.AddAttribute(1, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.DateTime);
                startBuilder.AddAttribute(2, "Required", true);
                startBuilder.AddAttribute(3, "LabelText", localization.GetString<UserTaskLanguageModel>(x => x.ColumnNames.StartTime));
                startBuilder.AddAttribute(4, "DateValue", data.StartTime);
                // The picker reports a nullable DateTime, so clearing it stores null in StartTime.
                // Only this picker is marked Required.
                startBuilder.AddAttribute(5, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => data.StartTime = value));
                startBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(4);
            builder.AddAttribute(5, "xs", 12);
            builder.AddAttribute(6, "sm", 6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(deadlineBuilder =>
            {
                deadlineBuilder.OpenComponent<VelranexDateTimePicker>(0);
                deadlineBuilder.AddAttribute(1, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.DateTime);
                deadlineBuilder.AddAttribute(2, "LabelText", localization.GetString<UserTaskLanguageModel>(x => x.ColumnNames.Deadline));
                // Deadline has no Required flag, so it may be left empty and saved as null.
                deadlineBuilder.AddAttribute(3, "DateValue", data.Deadline);
                deadlineBuilder.AddAttribute(4, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => data.Deadline = value));
                deadlineBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildDialogActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "DropShadow", false);
            builder.AddAttribute(2, "Variant", Variant.Filled);
            // Cancel closes the dialog without a result, and the edits stay in the discarded copy.
            builder.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(cancelBuilder =>
                cancelBuilder.AddContent(0, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(5);
            builder.AddAttribute(6, "DropShadow", false);
            builder.AddAttribute(7, "Variant", Variant.Filled);
            builder.AddAttribute(8, "Color", Color.Primary);
            // Save routes to Confirm. The dialog closes only when Confirm's validation and its
            // service call both succeed.
            builder.AddAttribute(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(saveBuilder =>
                saveBuilder.AddContent(0, localization.GetString<CoreLanguageModel>(x => x.General.Save))));
            builder.CloseComponent();
        }
    }
}
