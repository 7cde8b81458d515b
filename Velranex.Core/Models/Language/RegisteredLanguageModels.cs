namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Process-wide registry of the language models the modules register at start-up.
    /// </summary>
    public static class RegisteredLanguageModels
    {
        private static readonly Dictionary<Type, LanguageModelBase> models = new();

        public static IReadOnlyDictionary<Type, LanguageModelBase> Models => models;

        public static void RegisterModel<T>(T model) where T : LanguageModelBase
        {
            models[typeof(T)] = model;
        }
    }
}
