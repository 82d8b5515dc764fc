/*
 * Creates UI popups by loading prefabs through ResourcesLoad, instantiating them and parenting
 * them under a scene object found by name: "SecPage" for dialogs and tips, "SecPageCanvas" for the
 * loading overlay. The dialog methods find child RectTransforms by exact name ("button",
 * "button1", "close", "sure", "tip") and attach the caller's Callback delegates to their Buttons,
 * so prefabs must use those child names. The only state kept between calls is the current tip
 * object. Loading overlays are found again by their instance name when closed. The popup methods
 * do nothing, or return null, when their parent object is not in the scene.
 */
using UnityEngine;


public class PopDialogControl : ControlsBase<PopDialogControl>
{
    /// <summary>
    /// Holds the most recent tip popup so popTipsView can destroy it before creating the next one,
    /// letting each new tip replace the previous one.
    /// </summary>
    private GameObject m_Tips;

    public PopDialogControl()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 业务系统初始化处理函数
    /// </summary>
    public void Init()
    {
    }

    public void popDialogLogic(GameObject go)
    {
        Debug.Log(go.name);
    }
    /// <summary>
    /// C# resolves this one-argument call to the single-parameter overload rather than the one with
    /// an optional callback, so no button gets wired.
    /// </summary>
    public GameObject popDialogueBox()
    {
        return popSecPageDialog("Prefab/Public/DialogueBox");
    }
    /// <summary>
    /// Returns null for an empty path or when no "SecPage" object exists. Otherwise it activates
    /// the new instance and its parent, and attaches the instance with worldPositionStays false, so
    /// the prefab's local layout is kept under the parent.
    /// </summary>
    public GameObject popSecPageDialog(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        GameObject parent = null;

        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            parent = GameObject.Find("SecPage");
        }else
        {
            parent = GameObject.Find("SecPage");
        }

        if (parent != null)
        {
            GameObject go = GameObject.Instantiate(ResourcesLoad.Load(path) as GameObject);
            parent.SetActive(true);
            go.SetActive(true);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
        return null;
    }

    /// <summary>
    /// Follows the path-only overload but instantiates at the origin with no rotation. When func is
    /// given, it is added as a click listener on each descendant named "button" that
    /// GetComponentsInChildren returns.
    /// </summary>
    public GameObject popSecPageDialog(string path, Callback func = null)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        GameObject parent = null;

        if (Util.Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            parent = GameObject.Find("SecPage");
        }
        else
        {
            parent = GameObject.Find("SecPage");
        }

        if (parent != null)
        {
            GameObject go = GameObject.Instantiate(ResourcesLoad.Load(path) as GameObject, Vector3.zero, Quaternion.identity);
            parent.SetActive(true);
            go.SetActive(true);
            go.transform.SetParent(parent.transform, false);
            if (func != null)
            {
                // The search includes go's own RectTransform, so the root also matches if it is
                // named "button". Every object named "button" must carry a Button component for
                // the listener call to succeed.
                RectTransform[] rect = go.GetComponentsInChildren<RectTransform>();

                foreach (RectTransform t in rect)
                {
                    if (t.name == "button")
                    {
                        if (func != null)
                            t.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                            {
                                func();
                            });
                    }
                }
            }
            return go;
        }
        return null;
    }

    /// <summary>
    /// Everything after instantiation runs only when func or funca is non-null. With both null, the
    /// "tip" text stays unset and no button is wired.
    /// </summary>
    public GameObject popSecPageDialog(string path, string data, Callback func = null, Callback funca = null)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        GameObject parent = GameObject.Find("SecPage");

        if (parent != null)
        {
            GameObject go = GameObject.Instantiate(ResourcesLoad.Load(path) as GameObject);
            parent.SetActive(true);
            go.SetActive(true);
            go.transform.SetParent(parent.transform, false);
            if (func != null || funca != null)
            {
                RectTransform[] rect = go.GetComponentsInChildren<RectTransform>();
                foreach (RectTransform t in rect)
                {
                    // Only here does "tip" receive data, and only when at least one callback was
                    // passed.
                    if (t.name == "tip")
                    {
                        t.GetComponent<UnityEngine.UI.Text>().text = data;
                    }
                    if (t.name == "button")
                    {
                        if (func != null)
                            t.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                            {
                                func();
                            });
                    }
                    if (t.name == "button1")
                    {
                        if (funca != null)
                            t.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                            {
                                funca();
                            });
                    }
                    // funca is attached to both "button1" and "close", so either click runs the
                    // same callback. Each matching object adds its own listener.
                    if (t.name == "close")
                    {
                        if (funca != null)
                            t.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                            {
                                funca();
                            });
                    }
                }
            }
            return go;
        }
        return null;
    }

    /// <summary>
    /// 弹窗，两个按钮
    /// </summary>
    public void popTipsDialog(string data, Callback func = null, Callback closeFunc = null)
    {
        // Loads the fixed TipsDialog prefab under "SecPage" and writes data into its
        // TipsDialogView m_Content text. It then wires func to "sure" and closeFunc to "close".
        // Unlike the SecPage dialogs, this method does not activate the parent.
        GameObject parent = GameObject.Find("SecPage");

        if (parent != null)
        {
            GameObject go = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Public/TipsDialog") as GameObject, Vector3.zero, Quaternion.identity);
            if (go != null)
            {
                go.SetActive(true);
                go.transform.SetParent(parent.transform, false);
                go.GetComponent<TipsDialogView>().m_Content.text = data;
                if (func != null || closeFunc != null)
                {
                    RectTransform[] rect = go.GetComponentsInChildren<RectTransform>();
                    foreach (RectTransform t in rect)
                    {
                        if (t.name == "sure")
                        {
                            if (func != null)
                                t.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                                {
                                    func();
                                });
                        }
                        if (t.name == "close")
                        {
                            if (closeFunc != null)
                                t.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                                {
                                    closeFunc();
                                });
                        }
                    }
                }
            }
        }
    }

    public void popTipsView(string data)
    {
        GameObject parent = GameObject.Find("SecPage");

        if (parent != null)
        {
            // Destroy takes effect at the end of the frame, but m_Tips is reassigned right away,
            // so only the new tip is tracked from here on.
            if (m_Tips != null)
            {
                GameObject.Destroy(m_Tips);
            }
            //加载提示框
            m_Tips = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Tips") as GameObject, Vector3.zero, Quaternion.identity);
            if (m_Tips != null)
            {
                m_Tips.SetActive(true);
                m_Tips.transform.SetParent(parent.transform, false);
                // The tip prefab must have a direct child named "content" with a Text component,
                // since Transform.Find looks only among m_Tips' children.
                m_Tips.transform.Find("content").GetComponent<UnityEngine.UI.Text>().text = data;
            }
        }
    }

    public void OpenLoading()
    {
        GameObject parent = GameObject.Find("SecPageCanvas");

        if (parent != null)
        {
            // Each call adds another overlay instance. Unity names each copy "loading(Clone)", and
            // CloseLoading depends on that name.
            GameObject go = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Load/loading") as GameObject, Vector3.zero, Quaternion.identity);
            parent.SetActive(true);
            go.SetActive(true);
            go.transform.SetParent(parent.transform, false);
        }
    }

    public void CloseLoading()
    {
        GameObject parent = GameObject.Find("SecPageCanvas");

        if (parent != null)
        {
            //查找当前界面
            Transform loadTransform = parent.transform.Find("loading(Clone)");
            if (loadTransform != null)
                GameObject.Destroy(loadTransform.gameObject);
        }
    }


    private Sprite getItemIcon(string data)
    {
        string[] split = data.Split(new char[] { '-' });
        if (split.Length <= 0)
            return null;

        int num = int.Parse(split[1]);
        return null;
    }

    private string getNumText(string data)
    {
        // Returns the third '-' separated field; for example, "a-3-10" yields "10". Input with
        // fewer than two dashes throws IndexOutOfRangeException.
        string[] num = data.Split(new char[] { '-' });
        return num[2];
    }

    /// <summary>
    /// Parameterless delegate type used for all button callbacks in this class.
    /// </summary>
    public delegate void Callback();

}
