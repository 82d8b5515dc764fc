using UnityEngine;

/// <summary>
/// Base of the singleton views: the component registers itself as Instance when it wakes, so the
/// instance is reachable even while its object is hidden. Subclasses declare no Awake.
/// </summary>
public class ViewBase<T> : MonoBehaviour where T : ViewBase<T>
{
    public static T Instance { get; private set; }

    protected void Awake()
    {
        Instance = this as T;
    }
}
