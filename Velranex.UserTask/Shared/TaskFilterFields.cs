namespace Velranex.UserTask.Shared
{
    /// <summary>
    /// A filter field the task grid may offer above its rows (UI setting ShowTaskFilterFields).
    /// </summary>
    public enum TaskFilterFields
    {
        Status,
        Type,
        Priority,
        Subject,
        User
    }
}
