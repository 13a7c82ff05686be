/*
 * Keeps an on/off flag that Begin sets and End clears, and IsActive reports it. The flag starts
 * false.
 */
using UnityEngine;

public class ActivateObject : MonoBehaviour {

    private bool active;

	public void Begin () {
        active = true;
    }

    public void End()
    {
        active = false;
    }

    public bool IsActive()
    {
        return active;
    }

    void StartLvl()
    {
    }

    // Update is called once per frame
    void Update () {
	
	}
}
