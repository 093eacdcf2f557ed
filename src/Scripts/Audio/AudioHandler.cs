/*
 * Plays the tile-placed or the menu-click sound through the two AudioSources the scene assigns.
 */
using UnityEngine;

public class AudioHandler : MonoBehaviour
{
    public AudioSource effectSource;
    public AudioSource menuClickSource;

    //Tile placed
    public void PlayEffect()
    {
        effectSource.Play();
    }

    public void PlayMenuClick()
    {
        menuClickSource.Play();
    }
}
