namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Base of every module's language model: a tree of string properties whose defaults are
    /// their own names. One instance per model type holds the texts of the current language.
    /// </summary>
    public abstract class LanguageModelBase
    {
    }
}
