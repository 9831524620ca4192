using UnityEngine;
using System.Collections.Generic;

public class CountLock : MonoBehaviour {

  /// <summary>
  /// The colour code of each button.
  /// </summary>
  [SerializeField]
  private List<int> colors;

  private List<int> pushkeys = new List<int>();

  public event StageExtension.PushedKeyCheck OnCheck;

  public bool IsAnswer {
    get;
    set;
  }

  public void OnColor(int index) {
    if (IsAnswer) return;

    AudioController.Play("lock_btn");
    pushkeys.Add(colors[index]);

    if (OnCheck != null) OnCheck(pushkeys);
  }

  public void Clear() {
    pushkeys.Clear();
  }
}
