// Stand-in for Stan's iOS Native plug-in (Game Center types): plain; there is no Game Center here, so these hold nothing.
public class GK_Leaderboard
{
}

public class GK_AchievementTemplate
{
}
