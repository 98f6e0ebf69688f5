/// <summary>
/// Wraps a Task&lt;ElementStyle&gt; together with the cancellation source, locator and caller state
/// it started with. Cancel only signals that source, so the task stops only if its code watches the
/// token.
/// </summary>
internal sealed class RunningTask : TaskHandleBase, ITaskHandle<ElementStyle>, ICancelable {
    public RunningTask(System.Threading.Tasks.Task<ElementStyle> task, System.Threading.CancellationTokenSource cancellation, LocatorValue locator, object state) {
        this.task = task;
        this.cancellation = cancellation;
        this.locator = locator;
        this.state = state;
    }
    public object State() => state;
    public LocatorValue Locator() => locator;
    public System.Threading.Tasks.Task<ElementStyle> Task() => task;
    /// <summary>
    /// Only the Running status counts here, so a task still waiting to run reports neither running
    /// nor completed.
    /// </summary>
    public bool IsRunning() => task.Status == System.Threading.Tasks.TaskStatus.Running;
    /// <summary>
    /// Faulted and canceled tasks count as completed alongside successful ones.
    /// </summary>
    public bool IsCompleted() =>
        task.Status == System.Threading.Tasks.TaskStatus.Faulted ||
        task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion ||
        task.Status == System.Threading.Tasks.TaskStatus.Canceled;
    public void Cancel() {
        cancellation.Cancel();
    }
    private readonly System.Threading.CancellationTokenSource cancellation;
    private readonly System.Threading.Tasks.Task<ElementStyle> task;
    private readonly LocatorValue locator;
    private readonly object state;
}
