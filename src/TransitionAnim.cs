/*
 * Plays an In or Out trigger on its child animators in shuffled order, three at a time, and for In
 * then calls GameController.SwitchScene. The animation starts from Start, and Instance is set in
 * Awake.
 */
using UnityEngine;
using System.Collections;

public class TransitionAnim : MonoBehaviour {
    public enum TransitionType {In, Out};
    public TransitionType type;
    public static TransitionAnim Instance;

    private void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start () {
        StartCoroutine(StartAnimation());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public IEnumerator StartAnimation()
    {
        foreach(Transform child in transform)
        {
            // Moves each child to a random sibling index to shuffle the order in which they
            // animate.
            child.SetSiblingIndex(UnityEngine.Random.Range(0, transform.childCount));
        }
        string trigger = type == TransitionType.In ? "In" : "Out";
        for(int i = 0; i < transform.childCount; i+=3)
        {
            transform.GetChild(i).GetComponent<Animator>().SetTrigger(trigger);
            if(transform.childCount > i + 1)
                transform.GetChild(i + 1).GetComponent<Animator>().SetTrigger(trigger);
            if (transform.childCount > i + 2)
                transform.GetChild(i + 2).GetComponent<Animator>().SetTrigger(trigger);
            // This tiny wait still yields for at least one frame, so each group of three starts on
            // a later frame.
            yield return new WaitForSeconds(0.0001f);
        }
        yield return new WaitForSeconds(0.05f);
        // Only the In transition switches scenes; Out just plays its animation.
        if (type == TransitionType.In)
        {
            GameController.SwitchScene();
        }
    }
}
