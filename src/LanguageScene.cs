/// <summary>
/// The label strings of the setting scene, the tour cards and the lucky box.
/// </summary>
public class LanguageScene
{
	/// <summary>
	/// The settings screen's labels; changepassword and cahngepasssetting are separate fields with
	/// the same text, so changing one of them leaves the other unchanged.
	/// </summary>
	public static string shareappswithyourfriend = "Share the app with your friends";
	public static string loginfacebook = "Login with Facebook";
	public static string loginzalravan = "Login with Zalravan";
	public static string loginguestaccount = "Login as guest";
	public static string changepassword = "Change password";
	public static string moregame = "More games";
	public static string help = "Help";
	public static string sound = "Sound";
	public static string showinvitationtoplay = "Show invitations to play";
	public static string cahngepasssetting = "Change password";
	public static string oldpasssetting = "Old password";
	public static string newpasssetting = "New password";
	public static string retynewpasssetting = "Retype new password";

	/// <summary>
	/// Lucky box labels: the spin purchase title and the line about a spin just made.
	/// </summary>
	public static string spinpurchase = "Buy spins";
	public static string ihavejustspinnedluckybox = "I have just spun the lucky box";

	/// <summary>
	/// Tour card labels; the entry fee amounts they go with are in ShareNetWork.moneytour and
	/// jeweltour.
	/// </summary>
	public static string prize = "Prize";
	public static string playersonline = "Players online";
	public static string entryfee = "Entry fee";
	/// <summary>
	/// The rule names run from the fewest calls to the most: standard, call the 8 ball, that
	/// without a guideline, then every ball without a guideline.
	/// </summary>
	public static string typegame8ball = "8 ball";
	public static string standard = "Standard rules";
	public static string callpocketon8ball = "Call the pocket on the 8 ball";
	public static string callpocketon8ballnoguiline = "Call the pocket on the 8 ball, no guideline";
	public static string callpocketnoguideline = "Call the pocket on every ball, no guideline";
	/// <summary>
	/// Four full-sentence rule descriptions, each named after a country's tour, matching the four
	/// rule names above in the same order.
	/// </summary>
	public static string vietnamtour = "Standard 8 ball: pot your group, then the 8 ball.";
	public static string chinatour = "8 ball: the pocket of the 8 ball must be called.";
	public static string germantour = "8 ball: the pocket of the 8 ball must be called; no aiming guideline.";
	public static string americatour = "8 ball: the pocket of every ball must be called; no aiming guideline.";
}
