// Stand-in for StrangeIoC (strange.extensions.pool.impl): a small working replacement written from the game's calls.
namespace strange.extensions.pool.impl
{
    /// The pool type named by the command api's IPooledCommandBinder; no caller pools commands.
    public class Pool<T>
    {
    }
}
