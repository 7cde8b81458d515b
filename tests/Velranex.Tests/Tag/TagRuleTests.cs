/*
 * Tests the tag plugins directly instead of through pages. After a TestApp sign-in, every model
 * plugin registered for a type runs over hand-built models, and the result is read back from the
 * plugin data under USERTAGS or RELATIONTAGS. The last test takes the single dialog form-field
 * plugin for UserCreationPackage and renders its field for a package whose tags were registered by
 * hand. It then watches the checkboxes, SelectedTagIds and the RefreshData callback.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Models.User;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Core.Views.Plugin;
using TagModel = Velranex.Tag.Models.Tag;

namespace Velranex.Tests.Tag;

/// <summary>
/// The rules the tag jobs rest on: the model plugins turn tag ids into tags (seed.tag.json: 1
/// Diabetic, 2 Allergic, 3 Pregnant), and the registration tag selector keeps mandatory tags.
/// </summary>
public class TagRuleTests
{
    [Fact]
    public async Task UserTagsKeepTheIdsOrderAndDropUnknownIds()
    {
        await using var app = new TestApp();
        await app.SignIn();
        // The first user asks for tags 2, 99 and 1, where 99 is not seeded; the second user has no
        // tag ids.
        var users = new List<UserBaseData> { new() { EntryId = 1, UserTagIds = new() { 2, 99, 1 } }, new() { EntryId = 2 } };

        // Every plugin for UserBaseData runs, so the test does not depend on which plugin adds the
        // tags.
        foreach (var plugin in app.Context.Services.GetRequiredService<IModelPluginContainer>().QueryModelPlugin<UserBaseData>())
            await plugin.AddPluginDataToModel(users);

        // Tag 99 is dropped and 2 stays ahead of 1. The user without ids still gets an empty list,
        // which the cast and Assert.Empty require.
        Assert.Equal(new[] { 2, 1 }, ((List<TagModel>)users[0].GetPluginData("USERTAGS")!).Select(x => x.EntryId));
        Assert.Empty((List<TagModel>)users[1].GetPluginData("USERTAGS")!);
    }

    [Fact]
    public async Task PackageOffersItsMandatoryAndAvailableTags()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var package = new UserCreationRelationshipPackage { MandatoryTagIds = new() { 3 }, AvailableTagIds = new() { 1, 3 } };

        foreach (var plugin in app.Context.Services.GetRequiredService<IModelPluginContainer>().QueryModelPlugin<UserCreationRelationshipPackage>())
            await plugin.AddPluginDataToModel(new[] { package });

        // Mandatory tags come first, and tag 3, listed in both sets, appears only once, giving 3
        // then 1.
        Assert.Equal(new[] { 3, 1 }, ((IEnumerable<TagModel>)package.GetPluginData("RELATIONTAGS")!).Select(x => x.EntryId));
    }

    [Fact]
    public async Task MandatoryTagsStayTickedAndTickingATagSelectsIt()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("index");
        UIDialogFormFieldPluginBase<UserCreationPackage> selector = null!;
        // The plugin is looked up inside InvokeAsync, so it runs on the renderer's dispatcher.
        await root.InvokeAsync(() => selector = UIPluginContainer.QueryUIPlugin<UserCreationPackage, UIDialogFormFieldPluginBase<UserCreationPackage>>()!.Single());
        // Tag 9 is neither mandatory nor available, and mandatory tag 1 is not selected yet.
        var package = new UserCreationPackage { MandatoryTagIds = new() { 1 }, AvailableTagIds = new() { 2, 3 }, SelectedTagIds = new() { 3, 9 } };
        package.RegisterPluginData("RELATIONTAGS", new List<TagModel> { new() { EntryId = 1 }, new() { EntryId = 2 }, new() { EntryId = 3 } });
        UserCreationPackage? refreshed = null;
        selector.RefreshData = EventCallback.Factory.Create<UserCreationPackage>(this, x => refreshed = x);

        var form = app.Context.Render(selector.FormFieldRenderer((package, false)));

        var boxes = form.FindComponents<MudCheckBox<bool>>();
        // Rendering ticks 1 and 3 and locks 1. It also rewrites SelectedTagIds to 1 and 3, adding
        // the mandatory tag and dropping 9.
        Assert.Equal(new[] { true, false, true }, boxes.Select(x => x.Instance.Value));
        Assert.True(boxes[0].Instance.Disabled);
        Assert.Equal(new[] { 1, 3 }, package.SelectedTagIds);

        // Ticking the second box, tag 2, hands the same package instance to RefreshData and adds
        // 2, giving 1, 2, 3.
        await form.FindAll("input[type=checkbox]")[1].ChangeAsync(new ChangeEventArgs { Value = true });

        Assert.Same(package, refreshed);
        Assert.Equal(new[] { 1, 2, 3 }, package.SelectedTagIds);
    }
}
