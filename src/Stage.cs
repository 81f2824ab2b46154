/// <summary>
/// Stage numbers for StageManager.setStage; one number means another screen in each scene, so HOME
/// in the Game scene is the round itself.
/// </summary>
public static class Stage {
	public const int APPQUIT = -1;
	public const int HOME = 1;
	public const int GAME = 1;
	public const int QUIT = 2;
	public const int OPTIONS = 3;
	public const int NEWITEM = 5;
}
