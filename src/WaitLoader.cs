using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This component holds no state and does nothing per frame.
/// </summary>
public class WaitLoader: MonoBehaviour {

	public WaitLoader() {

	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
