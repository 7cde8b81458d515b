namespace Velranex.UserTask.Shared
{
    /// <summary>
    /// The kind of a user task: one a process creates, or a manual one a user completes by hand.
    /// </summary>
    public enum UserTaskType
    {
        UserTask,
        ManualUserTask
    }
}
