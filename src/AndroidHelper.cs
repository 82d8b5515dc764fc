/*
 * Relays the ad complete, skip and error callbacks to the matching handlers on AndroidControl's
 * shared instance.
 */
using UnityEngine;

public class AndroidHelper : ViewBase<AndroidHelper> {

  void Start () {}

  void Update () {}

  public void AdCompleteCallback () {
    AndroidControl.Instance.CompleteCallback();
  }

  public void AdSkipCallback () {
    AndroidControl.Instance.SkipCallback();
  }

  public void AdErrorCallback () {
    AndroidControl.Instance.ErrorCallback();
  }
}
