/*
 * Clears the current EventSystem's selection on every GUI event, so nothing stays selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Canvas : MonoBehaviour {
  
  void Start () {
	
	}
	
	void Update () {
	
	}

  void OnGUI() {
    EventSystem.current.SetSelectedGameObject(null);
  }
}
