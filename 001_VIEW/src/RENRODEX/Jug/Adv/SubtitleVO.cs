/*
 * Carries subtitle text with its audio URL, speaking actor and face-animation URL.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
	public class SubtitleVO
	{
		public SubtitleVO()
		{

		}
		public string text { get; set; }
		public string url { get; set; }
		public ActorVO faceAnimActor { get; set; }
		public string faceAnimURL { get; set; }
	}
}
