using UnityEngine;

/// <summary>
/// Looks for game controllers when play starts.
/// </summary>
public class Joystick {
    public void Setup() {
        foreach (string _name in Input.GetJoystickNames()) {
            Debug.Log("joystick " + _name);
        }
    }
}
