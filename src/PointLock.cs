using UnityEngine;
using System.Collections.Generic;

public class PointLock : MonoBehaviour {

  [SerializeField]
  private List<EscapeSystem.BgObjEvent> points;

  private List<int> pushkeys = new List<int>();

  public event StageExtension.PushedKeyCheckToString OnCheck;

  public bool IsAnswer {
    get;
    set;
  }

  /// <summary>
  /// Keeps the last taps, as many as there are points, and reports them as one string.
  /// </summary>
  public void OnPoint(int index) {
    if (IsAnswer) return;

    AudioController.Play("lock_btn");
    pushkeys.Add(index);
    if (pushkeys.Count > points.Count) pushkeys.RemoveAt(0);

    if (OnCheck != null) OnCheck(PublicMethod.StringBuild(pushkeys.ConvertAll(key => (object)key).ToArray()));
  }
}
