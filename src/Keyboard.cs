using UnityEngine;

/// <summary>
/// Keeps the best score in PlayerPrefs.
/// </summary>
public class Keyboard : MonoBehaviour
{
    public static Keyboard instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// True and stored when points beat the best score; an equal score is no record.
    /// </summary>
    public bool CheckIfNewRecord(int points)
    {
        if (points <= PlayerPrefs.GetInt("Record", 0))
        {
            return false;
        }

        PlayerPrefs.SetInt("Record", points);
        return true;
    }
}
