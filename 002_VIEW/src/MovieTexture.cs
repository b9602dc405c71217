/*
 * Provides a Texture subclass whose properties are plain stored values; Play only sets isPlaying
 * true, and Pause and Stop both only set it false.
 */
using UnityEngine;

[System.Serializable]
public class MovieTexture : Texture
{
    public AudioClip  audioClip { get; set; }
    public float      duration { get; set; }
    public bool       isPlaying { get; set; }
    public bool       isReadyToPlay { get; set; }
    public bool       loop { get; set; }

    public void Pause() { isPlaying = false; }

    public void Play() { isPlaying = true; }
    
    public void Stop() { isPlaying = false; }    
}
