/*
 * Pairs an audio URL with an actor in one message object.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public class ActorAudioParams
    {
        public string audioURL;
        public ActorVO actor;

        public ActorAudioParams()
        {
        }
    }
}
