/*
 * Carries a single organization nickname string.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class OrganizationNicknameDto
    {
        public string OrganizationNickname { get; set; }
    }
}
