/*
 * Holds a 0 or 1 state per toggle, all starting at 0. Each tap on an unsolved lock flips one
 * state, draws that toggle when it is 1, and passes the whole state list to OnCheck.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleLock : MonoBehaviour {

  [SerializeField]
  private List<EscapeSystem.BgObjEvent> toggles;

  private List<int> states;

  public event StageExtension.PushedKeyCheck OnCheck;

  public bool IsAnswer {
    get;
    set;
  }

  void Awake() {
    states = toggles.ConvertAll(toggle => 0);
  }

  /// <summary>
  /// Flips toggle index between 0 and 1 and reports every toggle's state.
  /// </summary>
  public void OnToggle(int index) {
    if (IsAnswer) return;

    AudioController.Play("lock_btn");
    states[index] = 1 - states[index];
    toggles[index].IsRender = states[index] == 1;

    if (OnCheck != null) OnCheck(states);
  }
}
