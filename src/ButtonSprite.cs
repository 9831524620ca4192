using UnityEngine;

public class ButtonSprite : MonoBehaviour {

  /// <summary>
  /// The sprite its renderer shows.
  /// </summary>
  public Sprite GetSprite {
    get { return GetComponent<SpriteRenderer>().sprite; }
    set { GetComponent<SpriteRenderer>().sprite = value; }
  }
}
