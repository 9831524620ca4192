/*
 * Runs a lock made of tappable 3D text buttons. Awake gives each button that has a TextMesh a tap
 * counter and an input slot. OnTextMesh cycles that slot through the labels and raises
 * OnPushedKeyCheck with all the inputs joined. Setting IsAnswer to true turns off IsColl on every
 * button.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using StageExtension;

public class Text3DLock : MonoBehaviour {

    #region Inspector
    [SerializeField]
    private List<BgObjEvent> buttons;

    [SerializeField]
    private List<string> labels;
    #endregion

    #region FIELD
    private bool isanswer;
    private List<TextMesh> textmeshs = new List<TextMesh>();
    private List<int> tapcounts = new List<int>();
    private List<string> inputs = new List<string>();
    #endregion

    #region EVENT
    public event PushedKeyCheckToString OnPushedKeyCheck;
    #endregion

    #region PUBLIC PROPERTY
    public bool IsAnswer
    {
        get
        {
            return isanswer;
        }
        set
        {
            isanswer = value;
            // Only true changes the buttons; setting false leaves IsColl as it was.
            if(isanswer)
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].IsColl = false;
                }
            }
        }
    }
    #endregion

    void OnDestroy()
    {
        if (gameObject == null) return;
        OnPushedKeyCheck = null;
    }
	#region MonoBehaviour function
	// Use this for initialization
	void Awake () {
		// Buttons without a TextMesh are skipped, so the list indices move past them and
		// OnTextMesh's index counts only the text buttons.
		for(int i=0;i< buttons.Count; i++)
        {
            TextMesh textui = buttons[i].GetComponent<TextMesh>();
            if(textui != null)
            {
                textmeshs.Add(textui);
                tapcounts.Add(0);
                inputs.Add(textui.text);
            }
        }
	}
	#endregion
	
	#region PUBLIC METHOD
    public void OnTextMesh(int index)
    {
        AudioController.Play("lock_btn");
        int tapcount = tapcounts[index];
        // Wraps after the last label: with three labels the count goes 1, 2, 0, so the first tap
        // from the initial 0 shows labels[1].
        tapcount = tapcount >= labels.Count-1 ? 0 : tapcount +1;
        textmeshs[index].text = labels[tapcount];
        tapcounts[index] = tapcount;
        inputs[index] = textmeshs[index].text;

        if (OnPushedKeyCheck != null)
        {
            OnPushedKeyCheck(inputs.Join());
        }
    }
    #endregion
}
