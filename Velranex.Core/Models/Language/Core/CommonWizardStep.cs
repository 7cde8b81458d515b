namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts of the wizard steps shared by several modules.
    /// </summary>
    public class CoreCommonWizardStepLM
    {
        public CoreCommonWizardStepSelectUserListDataLM SelectUserListData { get; set; } = new();
        public string SelectedUserCount { get; set; } = nameof(SelectedUserCount);
        public string SelectedUsers { get; set; } = nameof(SelectedUsers);
    }

    /// <summary>
    /// Column titles of the user list in the user selection step.
    /// </summary>
    public class CoreCommonWizardStepSelectUserListDataLM
    {
        public string UserBirthOfDate { get; set; } = nameof(UserBirthOfDate);
        public string UserId { get; set; } = nameof(UserId);
        public string UserMailAddress { get; set; } = nameof(UserMailAddress);
        public string UserName { get; set; } = nameof(UserName);
    }
}
