/*
 * Lets a keyboard key drive a UI control. When the key is released, it flips a Toggle, invokes a
 * Button's onClick, or sends pointer-up to an EventTrigger, depending on mode; when the key is
 * pressed, it sends pointer-down in EventTrigger mode. If an Animator is present, the Pressed and
 * Normal triggers follow the key state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleKey : MonoBehaviour {
    public KeyCode button;
    public enum Mode {Toggle, Button, EventTrigger};
    public Mode mode;
    Toggle toggle;
    Button bttn;
    EventTrigger trigger;

	// Use this for initialization
	void Start () {
        // Only the component for the chosen mode is fetched, so changing mode after Start leaves
        // the field that Update needs null.
        switch(mode)
        {
            case Mode.Toggle:
                toggle = GetComponent<Toggle>();
                break;
            case Mode.Button:
                bttn = GetComponent<Button>();
                break;
            case Mode.EventTrigger:
                trigger = GetComponent<EventTrigger>();
                break;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The release check runs before the press check, so a press and a release in the same
        // frame fire the Normal trigger before Pressed.
        if(Input.GetKeyUp(button))
        {
            switch (mode)
            {
                case Mode.Toggle:
                    toggle.isOn = !toggle.isOn;
                    break;
                case Mode.Button:
                    bttn.onClick.Invoke();
                    break;
                case Mode.EventTrigger:
                    trigger.OnPointerUp(null);
                    break;
            }
            Animator anim = GetComponent<Animator>();
            if (anim != null)
                anim.SetTrigger("Normal");
        }
        if(Input.GetKeyDown(button))
        {
            Animator anim = GetComponent<Animator>();
            if (anim != null)
                anim.SetTrigger("Pressed");
            if (mode == Mode.EventTrigger)
            {
                trigger.OnPointerDown(null);
            }
        }
	}
}
