/*
 * Fades every listed sprite from opaque to transparent over duration seconds, one step per frame,
 * then sets alpha to exactly 0, marks IsFinished and calls onFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スプライトのグループをまとめてフェードアウトさせる
/// </summary>
public class SpriteGroupTweenAlpha : MonoBehaviour {

  [SerializeField]
  private List<SpriteRenderer> sprites;
  [SerializeField]
  private float duration = 1f;

  public System.Action onFinished;

  public bool IsFinished {
    get;
    private set;
  }

  public void Play() {
    StartCoroutine(IPlay());
  }

  private IEnumerator IPlay() {
    for (float t = 0; t < duration; t += Time.deltaTime) {
      // With a duration of 1 and t at 0.25, alpha is 0.75. A duration of 0 skips the loop and goes
      // straight to 0.
      SetAlpha(1f - t / duration);
      yield return null;
    }
    SetAlpha(0f);
    IsFinished = true;
    if (onFinished != null) onFinished();
  }

  private void SetAlpha(float alpha) {
    for (int i = 0; i < sprites.Count; i++) {
      Color color = sprites[i].color;
      color.a = alpha;
      sprites[i].color = color;
    }
  }
}
