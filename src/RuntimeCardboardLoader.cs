using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// Turns the Cardboard VR device on when its scene starts, and off before leaving it.
/// </summary>
public class RuntimeCardboardLoader : MonoBehaviour
{
    public static RuntimeCardboardLoader instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        XRSettings.LoadDeviceByName("cardboard");
        XRSettings.enabled = true;
    }

    public void DisableVR()
    {
        XRSettings.LoadDeviceByName("");
        XRSettings.enabled = false;
    }
}
