/*
 * Menu view adding nothing to BaseMenuView; all behaviour is inherited.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    public class MenuView :BaseMenuView
    {
    }
}
