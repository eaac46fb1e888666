/*
 * Starts and stops every mole in the moles array together, for GameManager's countdown and
 * game-over sequence, through a singleton set in Awake.
 */
using UnityEngine;

public class MoleManager : MonoBehaviour
{
    public static MoleManager instance;

    public Mole[] moles;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void Play()
    {
        for (int i = 0; i < moles.Length; i++)
        {
            moles[i].Play();
        }
    }

    public void Stop()
    {
        for (int i = 0; i < moles.Length; i++)
        {
            moles[i].Stop();
        }
    }
}
