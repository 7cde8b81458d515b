/*
 * Collects the relationships a user being registered will have, one row per relationship, each row
 * built from a copy of the bound relationship package. On initialization it loads the user display
 * properties and the form plugins, then adds as many rows as the package's MinCount. After the
 * first render it registers itself with the cascading registration dialog, and it unregisters on
 * dispose. The dialog reads CreatedRelationships, which first copies each row's selected tag ids
 * into that row's relationship model.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.Plugin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.UserRelationship;

public partial class CreateUserRelationships : UiElement, IDisposable
{
    /// <summary>
    /// Picks the registration section of the core UI settings; a missing Users or Registration
    /// yields null rather than throwing.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector(static (CoreUiSettingsModel x) => x?.Users?.Registration);

    [CascadingParameter] private UserRegistrationDialog Parent { get; set; }

    /// <summary>
    /// Die Beziehungsparameter
    /// </summary>
    [Parameter]
    [EditorRequired]
    public UserCreationRelationshipPackage RelationshipPackage { get; set; }

    /// <summary>
    /// Reading this property syncs tag ids at the time of access. The Select itself is deferred, so
    /// rows added or removed later still show up when the result is enumerated.
    /// </summary>
    internal IEnumerable<CreateUserRelationship> CreatedRelationships
    {
        get
        {
            RefreshSelectedTagIds();
            return userRelations.Select(static d => d.UserRelationship);
        }
    }

    [Inject] private ILocalizationService LocalizationService { get; set; }

    [Parameter]
    [EditorRequired]
    public List<UserRelationshipType> UserRelationshipTypes { get; set; }

    /// <summary>
    /// Starts empty, and OnInitializedAsync falls back to an empty list when the query returns
    /// null.
    /// </summary>
    private IReadOnlyList<UIDialogFormFieldPluginBase<UserCreationRelationshipPackage>> uiPlugins = new List<UIDialogFormFieldPluginBase<UserCreationRelationshipPackage>>();

    private readonly List<RelationshipData> userRelations = new();

    /// <summary>
    /// One editable relationship row, pairing the model that is sent on with the package state the
    /// row is edited against.
    /// </summary>
    private class RelationshipData
    {
        public CreateUserRelationship UserRelationship { get; }

        public UserCreationRelationshipPackage RelationshipPackage { get; }

        public RelationshipData(UserCreationRelationshipPackage package)
        {
            UserRelationship = new CreateUserRelationship
            {
                TypeId = package.TypeId
            };
            // Each row works on its own clone, so edits in one row, such as selected tags, do not
            // reach the shared package or other rows. The source's plugin data is then registered
            // on the clone.
            RelationshipPackage = package.Clone();
            foreach (var kvp in package.GetPluginData())
            {
                RelationshipPackage.RegisterPluginData(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Maps the connected user to whichever side the registered user does not occupy. For
        /// example, when RegisteredUserIsLower is true, setting 5 writes UpperId = 5.
        /// </summary>
        public int? ConnectedUserId
        {
            get => RelationshipPackage.RegisteredUserIsLower
                ? UserRelationship.UpperId
                : UserRelationship.LowerId;
            set
            {
                if (RelationshipPackage.RegisteredUserIsLower)
                {
                    UserRelationship.UpperId = value;
                }
                else
                {
                    UserRelationship.LowerId = value;
                }
            }
        }
    }

    /// <summary>
    /// Liste der anzeigbaren Benutzereigenschaften
    /// </summary>
    private List<UserDisplayProperty> userDisplayProps;

    public void Dispose()
    {
        Parent?.UnRegisterRelationshipComponent(this);
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        userDisplayProps = GetUiParameter<CoreUiSettingsModel, List<UserDisplayProperty>>(static x => x.Users?.Registration?.RelationshipUserSelectorProperties);
        uiPlugins = UIPluginContainer
                .QueryUIPlugin<UserCreationRelationshipPackage, UIDialogFormFieldPluginBase<UserCreationRelationshipPackage>>() ??
            new List<UIDialogFormFieldPluginBase<UserCreationRelationshipPackage>>();

        // A null MinCount, or a MinCount of 0, starts with no rows.
        if (RelationshipPackage.MinCount is { } minCount)
        {
            for (var index = 0;
                 index < minCount;
                 index++)
            {
                userRelations.Add(new RelationshipData(RelationshipPackage));
            }
        }
    }

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);
        if (firstRender)
        {
            // Registering only on the first render keeps the dialog from adding this component
            // again on later renders.
            Parent?.RegisterRelationshipComponent(this);
        }
    }

    private void AddRelation(MouseEventArgs c)
    {
        userRelations.Add(new RelationshipData(RelationshipPackage));
    }

    private void DeleteRelation(MouseEventArgs c)
    {
        // Removes the most recently added row.
        userRelations.RemoveAt(userRelations.Count - 1);
    }

    private void RefreshSelectedTagIds()
    {
        foreach (var relationData in userRelations)
        {
            if (relationData.RelationshipPackage.SelectedTagIds != null)
            {
                // Rows whose SelectedTagIds is null keep their earlier TagIds. ToList stores a
                // snapshot of the selection.
                relationData.UserRelationship.TagIds = relationData.RelationshipPackage.SelectedTagIds.ToList();
            }
        }
    }
}
