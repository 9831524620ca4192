namespace ZucksAdNetwork {
/// <summary>
/// 縦配置位置
/// </summary>
public enum PositionY
{
	/// <summary>
	/// Values are explicit, so keep them unchanged; they set the banner's vertical placement.
	/// </summary>
	TOP = 0,
	MIDDLE = 1,
	BOTTOM = 2,
}
}
