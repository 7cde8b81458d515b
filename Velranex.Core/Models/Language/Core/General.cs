/*
 * Collects texts reused across many screens. CoreGeneralLM holds four nested text groups, each
 * created by its initialiser so a new instance meets no null, plus a long flat list of strings for
 * buttons, states and messages. Each small class below backs one of those groups. Every string
 * defaults to its own property name through nameof, so a text that was never assigned shows that
 * name; for example, Save reads "Save".
 */
namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts used across many screens.
    /// </summary>
    public class CoreGeneralLM
    {
        /// <summary>
        /// Each nested group is a separate object. Assigning through its public setter replaces all
        /// of its texts at once. Assigning null makes a read such as
        /// DefaultErrorTexts.ServerConnectionError throw.
        /// </summary>
        public CoreGeneralDefaultErrorTextsLM DefaultErrorTexts { get; set; } = new();
        public CoreGeneralMeasurementUnitsLM MeasurementUnits { get; set; } = new();
        public CoreGeneralOrientationLM Orientation { get; set; } = new();
        public CoreGeneralThreeStateSelectLM ThreeStateSelect { get; set; } = new();
        public string Actions { get; set; } = nameof(Actions);
        public string Add { get; set; } = nameof(Add);
        public string Cancel { get; set; } = nameof(Cancel);
        public string Close { get; set; } = nameof(Close);
        public string ContinueTypingForFilter { get; set; } = nameof(ContinueTypingForFilter);
        public string CopyToClipboard { get; set; } = nameof(CopyToClipboard);
        public string CopyToClipboardTooltip { get; set; } = nameof(CopyToClipboardTooltip);
        public string Create { get; set; } = nameof(Create);
        public string CreateSuccess { get; set; } = nameof(CreateSuccess);
        public string DateRange { get; set; } = nameof(DateRange);
        public string DefaultError { get; set; } = nameof(DefaultError);
        public string Delete { get; set; } = nameof(Delete);
        public string DeleteSuccess { get; set; } = nameof(DeleteSuccess);
        public string Edit { get; set; } = nameof(Edit);
        public string EditSuccess { get; set; } = nameof(EditSuccess);
        public string EntryId { get; set; } = nameof(EntryId);
        public string Example { get; set; } = nameof(Example);
        public string FormValidationErrorMessage { get; set; } = nameof(FormValidationErrorMessage);
        public string Information { get; set; } = nameof(Information);
        public string LoadPleaseWait { get; set; } = nameof(LoadPleaseWait);
        public string Maximum { get; set; } = nameof(Maximum);
        public string Minimum { get; set; } = nameof(Minimum);
        public string MustBeFilled { get; set; } = nameof(MustBeFilled);
        public string NewPasswordImportantMessage { get; set; } = nameof(NewPasswordImportantMessage);
        public string NewPasswordMessage { get; set; } = nameof(NewPasswordMessage);
        /// <summary>
        /// The default keeps the exact casing of the name, so this reads "NewPasswordforTheUser"
        /// with a lowercase f.
        /// </summary>
        public string NewPasswordforTheUser { get; set; } = nameof(NewPasswordforTheUser);
        public string NotFound { get; set; } = nameof(NotFound);
        public string NotSelected { get; set; } = nameof(NotSelected);
        public string Ok { get; set; } = nameof(Ok);
        public string PasswordReset { get; set; } = nameof(PasswordReset);
        public string PleaseSelect { get; set; } = nameof(PleaseSelect);
        public string PleaseWait { get; set; } = nameof(PleaseWait);
        public string ReSend { get; set; } = nameof(ReSend);
        public string Refresh { get; set; } = nameof(Refresh);
        public string RequiredField { get; set; } = nameof(RequiredField);
        public string Save { get; set; } = nameof(Save);
        public string Search { get; set; } = nameof(Search);
        public string Select { get; set; } = nameof(Select);
        public string SelectAll { get; set; } = nameof(SelectAll);
        public string SelectedElementsCount { get; set; } = nameof(SelectedElementsCount);
        public string Send { get; set; } = nameof(Send);
        public string SortField { get; set; } = nameof(SortField);
        public string StartTypingForFilter { get; set; } = nameof(StartTypingForFilter);
        public string Success { get; set; } = nameof(Success);
        /// <summary>
        /// Inside this class the simple name System finds this property before the System
        /// namespace. Either way, nameof yields the string "System", and that is the default.
        /// </summary>
        public string System { get; set; } = nameof(System);
        public string SystemError { get; set; } = nameof(SystemError);
        public string Timestamp { get; set; } = nameof(Timestamp);
        public string UiSettingsParameterMissing { get; set; } = nameof(UiSettingsParameterMissing);
        public string UploadFile { get; set; } = nameof(UploadFile);
        public string User { get; set; } = nameof(User);
        public string UserBaseDataNotFound { get; set; } = nameof(UserBaseDataNotFound);
        public string Value { get; set; } = nameof(Value);
        public string ValueNotAdded { get; set; } = nameof(ValueNotAdded);
        public string View { get; set; } = nameof(View);
        public string Warning { get; set; } = nameof(Warning);
    }

    /// <summary>
    /// Texts of the default error message.
    /// </summary>
    public class CoreGeneralDefaultErrorTextsLM
    {
        /// <summary>
        /// The heading and its description default to two different names, so they stay
        /// distinguishable even before any text is assigned.
        /// </summary>
        public string ServerConnectionError { get; set; } = nameof(ServerConnectionError);
        public string ServerConnectionErrorDescription { get; set; } = nameof(ServerConnectionErrorDescription);
    }

    /// <summary>
    /// Names of measurement units.
    /// </summary>
    public class CoreGeneralMeasurementUnitsLM
    {
        /// <summary>
        /// Each unit has exactly one string and the class holds no plural forms.
        /// </summary>
        public string Day { get; set; } = nameof(Day);
        public string Hour { get; set; } = nameof(Hour);
    }

    /// <summary>
    /// Names of the orientations of a layout.
    /// </summary>
    public class CoreGeneralOrientationLM
    {
        public string Horizontal { get; set; } = nameof(Horizontal);
        public string Vertical { get; set; } = nameof(Vertical);
    }

    /// <summary>
    /// Option texts of a yes / no / not set select.
    /// </summary>
    public class CoreGeneralThreeStateSelectLM
    {
        /// <summary>
        /// Only Yes and No are stored. The third, not-set state has no text in this class.
        /// </summary>
        public string No { get; set; } = nameof(No);
        public string Yes { get; set; } = nameof(Yes);
    }
}
