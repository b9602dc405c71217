using UnityEngine;

namespace VIEW.RENRODEX.Jug.Loader
{
    /// <summary>
    /// Console command "set_fps [frames per second]": sets the frame rate the game runs at.
    /// </summary>
    public class SetFPSCommand : strange.extensions.command.impl.EventCommand
    {
        public override void Execute()
        {
            string[] args = evt.data as string[];
            int fps;
            if (args == null || args.Length != 2 || !int.TryParse(args[1], out fps))
            {
                Debug.LogError("Usage: set_fps [frames per second]");
                return;
            }
            Application.targetFrameRate = fps;
            Debug.Log("Frame rate: " + fps);
        }
    }
}
