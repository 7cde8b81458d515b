namespace Velranex.UserTask.Shared
{
    /// <summary>
    /// The state of a user task. The task grid, the bulk completion grid and the dashboard widget
    /// name different states; this enum holds all of them.
    /// </summary>
    public enum UserTaskStatus
    {
        Created,
        Open,
        InProgress,
        Unfinished,
        Suspended,
        Completed,
        TimedOut,
        Error,
        Deleted
    }
}
