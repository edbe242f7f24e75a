namespace CodeStage.AntiCheat.Common
{
	/// <summary>
	/// Internal constants shared across all ACTk components.
	/// </summary>
	internal class Constants
	{
		internal const string LOG_PREFIX = "[ACTk] ";
	}
}
