// Stand-in for Thread Ninja (CielaSpike): the two markers a coroutine yields to change threads.
namespace CielaSpike
{
    public static class Ninja
    {
        /// <summary>
        /// Yielded to go on running the coroutine on a worker thread.
        /// </summary>
        public static readonly object JumpBack = new Marker("Ninja.JumpBack");

        /// <summary>
        /// Yielded to go on running the coroutine on the frame loop.
        /// </summary>
        public static readonly object JumpToUnity = new Marker("Ninja.JumpToUnity");

        private sealed class Marker
        {
            private readonly string name;

            public Marker(string name)
            {
                this.name = name;
            }

            public override string ToString()
            {
                return name;
            }
        }
    }
}
