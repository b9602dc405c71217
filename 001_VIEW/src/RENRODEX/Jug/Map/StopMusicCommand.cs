namespace VIEW.RENRODEX.Jug.Map
{
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// Console command stop_music: turns the menu music down to silence.
	/// </summary>
	public class StopMusicCommand : ShellCommand
	{
		[Inject] public IGameConfigModel gameConfigModel { get; set; }

		public override void ShellExec(string[] args)
		{
			gameConfigModel.musicVolume = 0;
		}
	}
}
