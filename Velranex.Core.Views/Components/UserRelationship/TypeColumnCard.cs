using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UserRelationship;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.UserRelationship;

/// <summary>
/// The type cell of the relationship list: the type's name, and under it the names of its upper
/// and lower end. Renders nothing when the relationship came without its type.
/// </summary>
public class TypeColumnCard : ComponentBase
{
    [Inject] private ILocalizationService localization { get; set; } = null!;

    [Parameter] public UserRelationshipType? RelationshipType { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (RelationshipType == null)
            return;

        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "Typo", Typo.subtitle1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
        {
            text.OpenElement(3, "b");
            text.AddContent(4, localization.GetStringOrDefault(RelationshipType.Name, ""));
            text.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(5);
        builder.AddAttribute(6, "Typo", Typo.caption);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(text =>
            text.AddContent(8, $"{localization.GetStringOrDefault(RelationshipType.UpperName, "")} → {localization.GetStringOrDefault(RelationshipType.LowerName, "")}")));
        builder.CloseComponent();
    }
}
