/*
 * Wraps a MudAutocomplete of UserBaseData built in BuildRenderTree. OnParametersSetAsync
 * reconciles the given id and object into the private selectedUser that the autocomplete shows.
 * SelectUser stores a pick and raises the object callback before the id callback. One
 * DisplayProperties list drives both how options are shown (DisplayText) and which fields Search
 * filters on.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;

namespace Velranex.Core.Views.Components.User;

/// <summary>
/// Picks one user by typing: the text is searched in the shown user fields (the caller's
/// UserSearchDisplayProperties, else the global default list, else name and user name) through
/// the user base data list. The selection is given and reported both as the user's id and as the
/// user's base data; a given id alone is loaded to show the user.
/// </summary>
public class VelranexUserSelector : UiElement
{
    /// <summary>
    /// Caps the results of each query and also the merged result.
    /// </summary>
    private const int SEARCH_LIMIT = 10;

    [Inject] private IUserService userService { get; set; } = null!;

    [Inject] private ILocalizationService localization { get; set; } = null!;

    [Parameter] public int? SelectedUserId { get; set; }

    [Parameter] public EventCallback<int?> SelectedUserIdChanged { get; set; }

    [Parameter] public UserBaseData? SelectedUser { get; set; }

    [Parameter] public EventCallback<UserBaseData?> SelectedUserChanged { get; set; }

    [Parameter] public string? Label { get; set; }

    [Parameter] public string? Placeholder { get; set; }

    [Parameter] public bool Required { get; set; }

    [Parameter] public bool Disabled { get; set; }

    [Parameter] public bool Clearable { get; set; } = true;

    [Parameter] public string? Class { get; set; }

    [Parameter] public List<UserDisplayProperty>? UserSearchDisplayProperties { get; set; }

    /// <summary>
    /// The user the autocomplete shows, which may be loaded here rather than taken from
    /// SelectedUser.
    /// </summary>
    private UserBaseData? selectedUser;

    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<CoreUiSettingsModel>(x => x);

    /// <summary>
    /// A null caller list falls back to the global setting, and if that is null too, to person name
    /// then user name.
    /// </summary>
    private List<UserDisplayProperty> DisplayProperties =>
        UserSearchDisplayProperties
        ?? GetUiParameter<GlobalUiSettingsModel, List<UserDisplayProperty>>(x => x.DefaultUserSearchProperties)
        ?? new List<UserDisplayProperty> { UserDisplayProperty.PersonName, UserDisplayProperty.Username };

    /// <summary>
    /// A given SelectedUser wins when the id is empty or matches it. Otherwise the id wins: id 4
    /// with a SelectedUser of id 3 loads user 4. Id 5 with selectedUser already 5 loads nothing,
    /// and an empty id clears the selection.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();

        // Forms of new entities hand their empty int id as 0, which is no user.
        if (SelectedUser != null && (SelectedUserId is null or 0 || SelectedUserId == SelectedUser.EntryId))
            selectedUser = SelectedUser;
        else if (SelectedUserId is null or 0)
            selectedUser = null;
        else if (SelectedUserId != selectedUser?.EntryId)
            selectedUser = await userService.GetUserBaseDataById(SelectedUserId.Value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAutocomplete<UserBaseData>>(0);
        builder.AddAttribute(1, "Class", Class);
        builder.AddAttribute(2, "Label", Label);
        builder.AddAttribute(3, "Placeholder", Placeholder);
        builder.AddAttribute(4, "Required", Required);
        builder.AddAttribute(5, "RequiredError", localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
        builder.AddAttribute(6, "Disabled", Disabled);
        // The clear button is hidden whenever the field is disabled.
        builder.AddAttribute(7, "Clearable", Clearable && !Disabled);
        builder.AddAttribute(8, "Variant", Variant.Outlined);
        builder.AddAttribute(9, "Margin", Margin.Dense);
        // The search runs only after typing pauses for 300 ms.
        builder.AddAttribute(10, "DebounceInterval", 300);
        // Emptying the text resets the value to null, which reaches SelectUser and reports a null
        // id.
        builder.AddAttribute(11, "ResetValueOnEmptyText", true);
        builder.AddAttribute(12, "ToStringFunc", new Func<UserBaseData?, string?>(DisplayText));
        builder.AddAttribute(13, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<UserBaseData>>>(Search));
        // The private selectedUser is bound, so a user loaded by id is shown.
        builder.AddAttribute(14, "Value", selectedUser);
        builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<UserBaseData?>(this, SelectUser));
        builder.CloseComponent();
    }

    private async Task SelectUser(UserBaseData? user)
    {
        // Stored before the callbacks so that a re-render the parent triggers shows the new pick.
        selectedUser = user;
        await SelectedUserChanged.InvokeAsync(user);
        // A cleared selection reports a null id.
        await SelectedUserIdChanged.InvokeAsync(user?.EntryId);
    }

    /// <summary>
    /// The shown fields of the user that have a value, e.g. "Doctor User, doctor".
    /// </summary>
    private string? DisplayText(UserBaseData? user)
    {
        if (user == null)
            return null;

        // Distinct drops a property listed twice; order follows the list, and null or empty values
        // are skipped. For [Email, PersonName] with no email the text is "Doctor User".
        var values = DisplayProperties.Distinct().Select(property => property switch
        {
            UserDisplayProperty.EntryId => user.EntryId.ToString(),
            UserDisplayProperty.Username => user.Username,
            UserDisplayProperty.PersonName => user.PersonName,
            UserDisplayProperty.Ssn => user.Ssn,
            UserDisplayProperty.DateOfBirth => user.DateOfBirth?.ToShortDateString(),
            UserDisplayProperty.Email => user.Contact?.Email,
            UserDisplayProperty.Phone => user.Contact?.Phone,
            UserDisplayProperty.PartnerSystemIdentifier => user.PartnerSystemIdentifier,
            _ => null
        }).Where(x => !string.IsNullOrEmpty(x)).ToList();

        // When every shown field is empty, the id is shown so that the option is never blank.
        return values.Count > 0 ? string.Join(", ", values) : user.EntryId.ToString();
    }

    /// <summary>
    /// Without text the first users are offered; with text each shown field that can hold it is
    /// searched, and the users found are merged.
    /// </summary>
    private async Task<IEnumerable<UserBaseData>> Search(string text, CancellationToken cancellationToken)
    {
        // Blank text returns the first 10 users with no filter.
        if (string.IsNullOrWhiteSpace(text))
            return await userService.GetUserBaseData(new QueryObject().AddLimit(SEARCH_LIMIT));

        // Trimmed, so leading or trailing spaces do not become part of the contains filters.
        text = text.Trim();
        // One query per shown property that can be filtered; EntryId is searched only when the
        // text parses as a number, and DateOfBirth is never searched. For "12" with [EntryId,
        // Username] this makes two queries: EntryId = 12 and Username contains "12".
        var queries = DisplayProperties.Distinct().Select(property => property switch
        {
            UserDisplayProperty.EntryId => int.TryParse(text, out var id) ? new QueryObject().AddFilter(nameof(UserBaseData.EntryId), id) : null,
            UserDisplayProperty.Username => TextQuery(nameof(UserBaseData.Username), text),
            UserDisplayProperty.PersonName => TextQuery(nameof(UserBaseData.PersonName), text),
            UserDisplayProperty.Ssn => TextQuery(nameof(UserBaseData.Ssn), text),
            UserDisplayProperty.Email => TextQuery(nameof(UserBaseData.Contact) + "." + nameof(PersonalContact.Email), text),
            UserDisplayProperty.Phone => TextQuery(nameof(UserBaseData.Contact) + "." + nameof(PersonalContact.Phone), text),
            UserDisplayProperty.PartnerSystemIdentifier => TextQuery(nameof(UserBaseData.PartnerSystemIdentifier), text),
            _ => null
        }).OfType<QueryObject>().ToList();

        // The queries run at the same time, each capped at 10. With no queries at all, the result
        // is empty.
        var found = await Task.WhenAll(queries.Select(query => userService.GetUserBaseData(query.AddLimit(SEARCH_LIMIT))));
        // A user found by several queries is kept once, at its first place in property order; the
        // merged list is then capped at 10.
        return found.SelectMany(x => x).DistinctBy(x => x.EntryId).Take(SEARCH_LIMIT).ToList();
    }

    /// <summary>
    /// A substring match on the given property path, such as "Contact.Email".
    /// </summary>
    private static QueryObject TextQuery(string property, string text) =>
        new QueryObject().AddFilter(property, text, FilterType.StringContains);
}
