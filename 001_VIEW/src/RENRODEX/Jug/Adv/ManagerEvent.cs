namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// The manager's UI events (JugUIEvent) as the adventure names them.
    /// </summary>
    public class ManagerEvent : VIEW.RENRODEX.Jug.Manager.JugUIEvent
    {
        public const string TOGGLE_INVENTORY_MENU = COMMAND_TOGGLE_INVENTORY_MENU;
        /// <summary>
        /// Dispatched by a script item's mediator when the player picks the item up; data is the
        /// item id.
        /// </summary>
        public const string SCRIPT_ITEM_TRIGGERED = "SCRIPT_ITEM_TRIGGERED";
    }
}
