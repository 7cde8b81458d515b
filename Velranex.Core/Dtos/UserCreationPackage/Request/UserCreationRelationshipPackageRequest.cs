using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.UserCreationPackage.Request;

public class UserCreationRelationshipPackageRequest : RequestBase
{
	public int? UpperId { get; set; }
	public int? LowerId { get; set; }
	public int TypeId { get; set; }

	/// <summary>
	/// TagIds may be null.
	/// </summary>
	public List<int>? TagIds { get; set; }
}
