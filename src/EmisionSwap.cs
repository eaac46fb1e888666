/*
 * Flashes the renderer's emission map between two textures every swapTime seconds; ChangeSwapTime
 * restarts the repeat at a new rate, starting with an immediate swap.
 */
using UnityEngine;

public class EmisionSwap : MonoBehaviour
{
    public static EmisionSwap instance;

    public Texture2D emision1;
    public Texture2D emision2;
    public float swapTime = 0.25f;

    private Renderer wakaBox;
    private bool swapFlag;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        wakaBox = GetComponent<Renderer>();

        InvokeRepeating("Swap", 0f, swapTime);
    }

    void Swap()
    {
        // swapFlag starts false, so emision2 is shown first.
        wakaBox.material.SetTexture("_EmissionMap", swapFlag ? emision1 : emision2);
        swapFlag = !swapFlag;
    }

    public void ChangeSwapTime(float time)
    {
        CancelInvoke("Swap");
        swapTime = time;
        InvokeRepeating("Swap", 0f, swapTime);
    }
}
