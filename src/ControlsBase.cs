/// <summary>
/// Base of the controllers: a plain singleton created on first use.
/// </summary>
public class ControlsBase<T> : Util.Singleton<T> where T : class, new()
{
}
