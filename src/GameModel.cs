//Build flags of this build: the Google Play build, where nothing buys "no ads"

public class GameModel {
	public static bool NoAds = false;
	public static bool IsAmazon = false;
}
