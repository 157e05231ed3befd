using UnityEngine;

/// <summary>
/// Has no behaviour of its own. SequenceLevel finds the helper object by name.
/// </summary>
public class TutorialHelper : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
