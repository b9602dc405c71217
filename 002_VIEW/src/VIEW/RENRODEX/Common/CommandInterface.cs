using System;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Interface to associate Publically available static methods within a class to a command without assigning 'evt' parameters or method params
    /// The idea here is to simply mark simple methods which you want to be hooked up to your commands with 'Method' attributes
    /// and let this ConsoleRegisterService class automatically create the mappings for you.
    /// 
    /// This is done like so:
    /// 
    /// [Command("exit")]
    /// [Command("quit")]
    /// public static void Quit()
    /// {
    ///     Application.Quit();
    /// }
    /// 
    /// [Command("fps")]
    /// public static void FPS(String[] args)
    /// {
    ///     int fps;
    ///     if (int.TryParse(args[0], out fps))
    ///     {
    ///         Application.targetFrameRate = fps;
    ///     }
    /// }
    /// 
    /// 
    /// Notice that you can have multiple attributes per method to support multilpe commands calling that individual method,
    /// and the args[] can be utilized.
    /// </summary>
    public interface CommandInterface
    {
        /// <summary>
        /// Same shape as CommandInterface in VIEW.ConsoleCommands, but the two are separate types,
        /// so implementing one does not satisfy the other.
        /// </summary>
        void Execute(string[] args);
    }
}
