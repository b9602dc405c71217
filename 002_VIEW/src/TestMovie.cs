/*
 * Holds two MovieTexture fields that TestChannels reads to build its first two channels.
 */
using UnityEngine;
using VIEW.Viewboards;

public class TestMovie : MonoBehaviour
{
    public MovieTexture movie1;
    public MovieTexture movie2;
}
