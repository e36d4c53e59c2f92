/*
 * Stand-in for the Google Play APK expansion (OBB) downloader, written for this game's headless build
 * from its caller (ObbManager): off Android there are no expansion files, so every path is null and
 * fetching does nothing.
 */
public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath() { return null; }
	public static string GetMainOBBPath(string expansionFilePath) { return null; }
	public static string GetPatchOBBPath(string expansionFilePath) { return null; }
	public static void FetchOBB() { }
}
