/*
 * Win screen component whose show method and lifecycle hooks do nothing.
 */
using UnityEngine;

public class WinView : MonoBehaviour {
	void Start () {
		}
	public void show()
	{
		
	}
	void Update () {
		}
}
