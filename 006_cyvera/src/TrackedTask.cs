/*
 * Named element that keeps a value fixed at construction and one combined task covering everything
 * added.
 */
using System.Threading.Tasks;

internal sealed class TrackedTask<T0> : ElementNode
{
	private Task task;

	private T0 value;

	public TrackedTask(string name, T0 value)
		: base(name, false, false)
	{
		this.SetValue(value);
	}

	public Task GetTask()
	{
		return task;
	}

	public void AddTask(Task newTask)
	{
		if (this.task != null)
		{
			// WhenAll means GetTask finishes only after every added task; before any AddTask it
			// returns null.
			this.task = Task.WhenAll(this.task, newTask);
		}
		else
		{
			this.task = newTask;
		}
	}

	public T0 GetValue()
	{
		return value;
	}

	private void SetValue(T0 newValue)
	{
		value = newValue;
	}
}
