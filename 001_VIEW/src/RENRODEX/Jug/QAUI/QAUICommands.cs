/*
 * Empty holder that QAUIStartCommand registers with the console service.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.QAUI
{

    public class QAUICommands
    {
    }
}
