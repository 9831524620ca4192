namespace ZucksAdNetwork {
/// <summary>
/// 横配置位置
/// </summary>
public enum PositionX
{
	/// <summary>
	/// Values are explicit, so keep them unchanged; they set the banner's horizontal placement.
	/// </summary>
	LEFT = 0,
	CENTER = 1,
	RIGHT = 2,
}
}
