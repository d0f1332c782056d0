using UnityEngine;

public class FrameRateManager : MonoBehaviour
{
    // Attach directly to any object in the scene to let you independently specify lock settings.

    //vSync, 1 sets to device frame rate
    public int vSync;
    //frameRate sets to subhertz
    public int frameRate = 30;

    /// <summary>
    /// Applied only once at start; vSyncCount above 0 makes Unity ignore targetFrameRate.
    /// </summary>
    void Start()
    {
        Application.targetFrameRate = frameRate;
        QualitySettings.vSyncCount = vSync;
    }
}
