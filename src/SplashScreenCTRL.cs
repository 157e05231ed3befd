using UnityEngine;

public class SplashScreenCTRL : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Destroys the whole splash object, including its children, not just this component.
	/// </summary>
	public void GONASEEIT(){
		Destroy (this.gameObject);
	}
}
