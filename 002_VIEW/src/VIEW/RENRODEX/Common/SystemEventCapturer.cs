using UnityEngine;

namespace VIEW.RENRODEX.Common
{
/// <summary>
/// Turns Unity's pause notification into separate pause and resume callbacks. Either callback may
/// be unset.
/// </summary>
public class SystemEventCapturer : MonoBehaviour
{
    public delegate void callback();

    public callback OnPause;
    public callback OnResume;

    void OnApplicationPause(bool pauseStatus) {
        // You receive pauseStatus == true when the app pauses.
        // You receive pauseStatus == false when the app resumes.
        if (pauseStatus == false && OnResume != null)
            OnResume();
        if (pauseStatus == true && OnPause != null)
            OnPause();
    }
}
}
