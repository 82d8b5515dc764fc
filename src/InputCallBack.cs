/*
 * On start, hooks the sibling InputField's change and end-edit events; when editing ends, the text
 * is run through IllegalWordDetection.Filter with "*" and stored as the user name.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputCallBack : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
         transform.GetComponent<InputField>().onValueChanged.AddListener(Changed_Value);
         transform.GetComponent<InputField>().onEndEdit.AddListener(End_Value);
    }

	public void Changed_Value(string inp)
	{
	    IllegalWordDetection.Filter(inp, "*");
	}

	public void End_Value(string inp)
	{
	   GameManager.Instance.m_UserInfo.UserName = IllegalWordDetection.Filter(inp, "*");
	}
}
