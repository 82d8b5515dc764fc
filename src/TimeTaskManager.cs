/// <summary>
/// The game timer; started once when the app starts.
/// </summary>
public class TimeTaskManager : Util.Singleton<TimeTaskManager>
{
    private bool m_isStarted;
    private System.DateTime m_startTime;

    /// <summary>
    /// Starts the timer; later calls keep the first start time.
    /// </summary>
    public void start()
    {
        if (!m_isStarted)
        {
            m_isStarted = true;
            m_startTime = System.DateTime.Now;
        }
    }
}
