/// <summary>
/// The game timer; started once when the app starts.
/// </summary>
public class TimeTaskManager : Util.Singleton<TimeTaskManager>
{
    /// <summary>
    /// Starts the timer. No script schedules a task on it, so there is nothing to run.
    /// </summary>
    public void start()
    {
    }
}
