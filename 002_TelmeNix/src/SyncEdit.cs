namespace TelmeNix
{
	/// <summary>
	/// PC与Toltip间的文档编辑同步类
	/// </summary>
	public class SyncEdit
	{
	}
}
