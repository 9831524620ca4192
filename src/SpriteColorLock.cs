/*
 * Each button press moves that button's index one step through the color list, tints its sprite
 * renderer with the color at that index, and sends OnCheck the indices of all buttons joined into
 * one string. Once IsAnswer is set, presses are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteColorLock : MonoBehaviour {

  [SerializeField]
  private List<Color> colors;
  [SerializeField]
  private List<EscapeSystem.BgObjEvent> buttons;
  [SerializeField]
  private List<int> pushkes;

  public event StageExtension.PushedKeyCheckToString OnCheck;

  public bool IsAnswer {
    get;
    set;
  }

  public void OnPiece(int index) {
    if (IsAnswer) return;
    AudioController.Play("lock_btn");
    // The index wraps back to 0 after the last color. With three colors, 2 becomes 0. pushkes
    // needs one entry per button.
    pushkes[index] = pushkes[index] >= colors.Count - 1 ? 0 : pushkes[index] + 1;
    buttons[index].GetSpriteRenderer.color = colors[pushkes[index]];

    if (OnCheck != null) {
      OnCheck(KeyinfoJoint());
    }
  }

  private string KeyinfoJoint() {
    string result = string.Empty;
    for (int i = 0; i < pushkes.Count; i++) {
      result = PublicMethod.StringBuild(result, pushkes[i]);
    }
    return result;
  }
}
