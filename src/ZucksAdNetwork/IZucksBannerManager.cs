using System;
using UnityEngine;

namespace ZucksAdNetwork {
/// <summary>
/// ズックスバナーを処理する基底インターフェース
/// </summary>
internal interface IZucksBannerManager
{
	/// <summary>
	/// バナー読み込み成功時にコールされるイベント
	/// </summary>
	event EventHandler<EventArgs> OnReceiveAd;

	/// <summary>
	/// タップ時にコールされるイベント
	/// </summary>
	event EventHandler<EventArgs> OnTapAd;

	/// <summary>
	/// バナー読み込み失敗時にコールされるイベント
	/// </summary>
	event EventHandler<EventArgs> OnFailAd;

	/// <summary>
	/// バナー設定
	/// </summary>
	/// <param name="frameId">広告枠ID</param>
	/// <param name="x">横配置位置</param>
	/// <param name="y">縦配置位置</param>
	/// <param name="adSizeType">広告枠サイズタイプ</param>
	/// <param name="sizeAdjust">広告サイズ自動調整有効フラグ</param>
	/// <param name="unityVersion">Unityバージョン</param>
	/// <param name="pluginVersion">プラグインバージョン</param>
	void LoadBanner(string frameId, PositionX x, PositionY y, AdSizeType adSizeType, bool sizeAdjust, string unityVersion, string pluginVersion);

	/// <summary>
	/// バナー非表示
	/// </summary>
	void HideBanner();

	/// <summary>
	/// バナー破棄
	/// </summary>
	void DestroyBanner();
}
}
