using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Linq.Expressions;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Tag.Interfaces.Services;
using Velranex.Tag.Models.Language;
using Velranex.Tag.Models.UI;
using TagModel = Velranex.Tag.Models.Tag;

namespace Velranex.Tag.Views.Components.Plugins;

/// <summary>
/// Declares a UserCreationPackage tag selector plugin.
/// </summary>
public class UserCreationPackageTagSelector : UserRegistrationTagSelector<UserCreationPackage>
{
}
