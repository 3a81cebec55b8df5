public static class Services
{
	public static IGlobalService GlobalService;
	
	/// <summary>
	/// Runs before the first use of GlobalService, and always registers the Android service.
	/// </summary>
	static Services()
	{
		RegisterAndroidSevices();
	}
	
	private static void RegisterAndroidSevices()
	{
		GlobalService = new AndroidGlobalService();
	}
	
	private static void RegisterWindowsSevices()
	{
		GlobalService = new WindowsGlobalService();
	}
}
