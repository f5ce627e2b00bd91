/// <summary>
/// Game state shared by the scripts: the play time left, and whether the elephants charge the player.
/// </summary>
public static class MainGameInfo
{
	public static float playTime;
	public static bool isAttackElephant;
}
