namespace TelmeNix.MyActivity.FileBrowser
{
	/// <summary>
	/// File types the browser lists; the values match FileBrowser's FILE_BROWSER_FILE_TYPE_* constants.
	/// </summary>
	public enum TransitionFileTypeEnum
	{
		All = 0,
		JpgFile = 1,
		BookFile = 2,
	}
}
