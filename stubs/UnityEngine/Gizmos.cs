// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System;

namespace UnityEngine
{
    // Editor drawing: kept settings, nothing drawn.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    // Immediate-mode drawing: kept settings, nothing drawn (OnGUI is never called).
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image) { }
    }

    [Flags]
    public enum EventModifiers
    {
        Control = 2,
        Command = 8
    }

    // A GUI event; none are sent, as OnGUI is never called.
    public class Event
    {
        public EventModifiers modifiers { get; set; }
        public KeyCode keyCode { get; set; }
        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }
    }

    // A real ICMP echo to the address, answered in the background.
    public sealed class Ping
    {
        private volatile bool done;
        private volatile int mTime = -1;

        public Ping(string address)
        {
            this.ip = address;
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    {
                        System.Net.NetworkInformation.PingReply reply = ping.Send(address, 5000);
                        if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) mTime = (int)reply.RoundtripTime;
                    }
                }
                catch (Exception)
                {
                    mTime = -1;
                }
                done = true;
            });
        }

        public string ip { get; private set; }
        public bool isDone { get { return done; } }

        // Milliseconds of the round trip; -1 until done or when no answer came.
        public int time { get { return done ? mTime : -1; } }
    }

    public static class Network
    {
        // Seconds since the game started.
        public static double time { get { return Time.realtimeSinceStartup; } }
    }
}
