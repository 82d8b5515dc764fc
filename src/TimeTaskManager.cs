/// <summary>
/// The game timer; started once when the app starts.
/// </summary>
public class TimeTaskManager : Util.Singleton<TimeTaskManager>
{
    private bool m_isStarted;

    /// <summary>
    /// Starts the timer; later calls find it running.
    /// </summary>
    public void start()
    {
        m_isStarted = true;
    }
}
