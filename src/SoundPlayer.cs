using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    /// <summary>
    /// Plays the clip of that name from Resources through this object's AudioSource.
    /// </summary>
    public void PlaySound(string name)
    {
        GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>(name));
    }
}
