namespace Velranex.UserTask.Shared
{
    /// <summary>
    /// The priority of a user task, from the most to the least pressing.
    /// </summary>
    public enum UserTaskPriority
    {
        Urgent,
        High,
        Normal,
        Low
    }
}
