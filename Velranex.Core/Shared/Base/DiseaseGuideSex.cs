namespace Velranex.Core.Shared.Base
{
    /// <summary>
    /// Which sex a disease guide entry applies to.
    /// </summary>
    public enum DiseaseGuideSex
    {
        Both,
        Male,
        Female
    }
}
