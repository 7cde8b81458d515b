namespace Velranex.Core.Models.Neak
{
    /// <summary>
    /// A NEAK sign-in: the token the NEAK calls carry, and the purses the organisation may report
    /// to.
    /// </summary>
    public class NeakLogin
    {
        public string? LoginToken { get; set; }

        public List<ReportPurse> ReportPurses { get; set; } = new();
    }
}
