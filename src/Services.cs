public static class Services
{
	public static IGlobalService GlobalService;

	// GetHdTestResult's values: 0 untested or failed, 1 passed, 2 not supported.
	public static class HdTestLevel { public const int TEST_FAIL = 0, TEST_OK = 1, TEST_NOT_ENOUGH = 2; }

	// The same values under ToggleItemLogic's names: it offers HD on Unhealth where the scene managers do on TEST_OK.
	public enum HdTestResult { Health = HdTestLevel.TEST_FAIL, MemoryNotEnough = HdTestLevel.TEST_NOT_ENOUGH, Unhealth = HdTestLevel.TEST_OK }
	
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
