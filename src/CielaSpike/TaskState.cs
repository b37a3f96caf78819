namespace CielaSpike
{
    /// <summary>
    /// State of a background task
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// Init is the first member and so is 0; a default TaskState reads as Init.
        /// </summary>
        Init,
        Running,
        Done,
        Cancelled,
        Error
    }
}
