/*
 * Works like the color lock, but swaps sprites on ButtonSprite buttons and gives OnCheck the index
 * list itself. Call Init once before any press, because each call adds another zero per button.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteLock : MonoBehaviour {

  [SerializeField]
  private List<Sprite> sprites;
  [SerializeField]
  private List<ButtonSprite> buttons;

  private List<int> pushkeys = new List<int>();

  public event StageExtension.PushedKeyCheck OnCheck;

  public bool IsAnswer {
    get;
    set;
  }

  public void Init() {
    for (int i = 0; i < buttons.Count; i++) {
      pushkeys.Add(0);
    }
  }

  public void OnButtonKey(int index) {
    if (IsAnswer) return;

    AudioController.Play("lock_btn");
    pushkeys[index] = pushkeys[index] >= sprites.Count - 1 ? 0 : pushkeys[index] + 1;
    buttons[index].GetSprite = sprites[pushkeys[index]];

    // Listeners get the live list, not a copy.
    if (OnCheck != null) OnCheck(pushkeys);
  }
}
