using Velranex.Core.Models.UserCreationPackage;

namespace Velranex.Tag.Views.Components.Plugins;

/// <summary>
/// Declares a UserCreationRelationshipPackage tag selector plugin.
/// </summary>
public class UserCreationRelationshipPackageTagSelector : UserRegistrationTagSelector<UserCreationRelationshipPackage>
{
}
