namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// The teleport command's event name (bound to TeleportCommand in AdvContext).
    /// </summary>
    public class CommandTeleport
    {
        public const string COMMAND_TELEPORT = "COMMAND_TELEPORT";
    }
}
