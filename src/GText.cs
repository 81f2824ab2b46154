/// <summary>
/// Keys of the strings file.
/// </summary>
public static class GText {
	/// <summary>
	/// Each value must equal a key as TextManager.load stores it: the text before '=', with spaces
	/// trimmed and case kept. A key found in neither strings file comes back from GetText
	/// unchanged, so a misspelt key shows on screen as the raw key instead of throwing.
	/// </summary>
	public const string APP_NAME = "app_name";
	public const string RES_ASK4RATE = "res_ask4rate";
	public const string RES_ASK4RATETITLE = "res_ask4ratetitle";
	public const string RES_CONTINUE = "res_continue";
	public const string RES_GOODJOB = "res_goodjob";
	public const string RES_HOME = "res_home";
	public const string RES_ITEMDAYLEFT = "res_itemdayleft";
	public const string RES_LOADING = "res_loading";
	public const string RES_MOREGAMES = "res_moregames";
	public const string RES_NEWITEM = "res_newitem";
	public const string RES_NO = "res_no";
	public const string RES_OTHERGAMES = "res_othergames";
	public const string RES_PAUSE = "res_pause";
	public const string RES_PLAY = "res_play";
	public const string RES_QUIT = "res_quit";
	public const string RES_REMOVEADS = "res_removeads";
	public const string RES_RETRY = "res_retry";
	public const string RES_SHARE = "res_share";
	public const string RES_YES = "res_yes";
}
