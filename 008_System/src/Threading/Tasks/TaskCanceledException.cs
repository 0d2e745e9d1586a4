namespace System.Threading.Tasks {
  /// <summary>
  /// The exception that is thrown when a <see cref="Task"/> has been canceled.
  /// </summary>
  [Serializable]
  public class TaskCanceledException : OperationCanceledException {
    #region Constructors
    /// <summary>
    /// Default constructor
    /// </summary>
    public TaskCanceledException() {}

    /// <summary>
    /// Constructor for initializing a new instance of the <see cref="TaskCanceledException"/> class
    /// </summary>
    /// <param name="message">The message that describes the exception.</param>
    public TaskCanceledException(string message) : base(message) {}

    /// <summary>
    /// Constructor for initializing a new instance of the <see cref="TaskCanceledException"/> class
    /// </summary>
    /// <param name="message">The message that describes the exception.</param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    public TaskCanceledException(string message, Exception innerException) : base(message, innerException) {}

    /// <summary>
    /// Constructor for initializing a new instance of the <see cref="TaskCanceledException"/> class with a reference
    /// to the <see cref="Task"/> that has been canceled.
    /// </summary>
    /// <param name="task">A task that has been canceled.</param>
    public TaskCanceledException(Task task) : base("The Task was canceled") {
      // Only this constructor records a task; the other constructors leave Task null. The message
      // is always the fixed cancellation text, whatever the task's state.
      this.Task = task;
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Gets a task associated with this exception.
    /// </summary>
    public Task Task { get; private set; }
    #endregion

  }
}
