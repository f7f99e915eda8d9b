/*
 * Logs this object's name to the console on an OnClick message.
 */
using UnityEngine;

public class ModesClickHandler : MonoBehaviour {

    void OnClick() {
        Debug.Log("Inside ModesClickHandler: " + name);
    }
}
