using System;
using UnityEngine;

namespace ZucksAdNetwork {
/// <summary>
/// ズックスインタースティシャルを処理する基底インターフェース
/// </summary>
internal interface IZucksInterstitialManager
{
	/// <summary>
	/// 画像読み込み成功時にコールされるイベント
	/// </summary>
	event EventHandler<EventArgs> OnReceiveAd;

	/// <summary>
	/// 画像読み込み失敗時にコールされるイベント
	/// </summary>
	event EventHandler<EventArgs> OnLoadFailAd;

	/// <summary>
	/// インタースティシャル表示成功時にコールされるイベント
	/// </summary>
	event EventHandler<EventArgs> OnShowAd;

	/// <summary>
	/// インタースティシャル表示失敗時にコールされるイベント
	/// </summary>
	event EventHandler<EventArgs> OnShowFailAd;

	/// <summary>
	/// 評価促進広告キャンセル時にコールされるイベント
	/// 確認ダイアログでキャンセルしたときのみ
	/// </summary>
	event EventHandler<EventArgs> OnCancelDisplayRate;

	/// <summary>
	/// タップ時にコールされるイベント
	/// </summary>
	event EventHandler<EventArgs> OnTapAd;

	/// <summary>
	/// クローズされた時にコールされるイベント
	/// </summary>
	event EventHandler<EventArgs> OnDismissAd;

	/// <summary>
	/// インタースティシャル広告準備
	/// </summary>
	/// <param name="frameId">広告枠ID</param>
	/// <param name="unityVersion">Unityバージョン</param>
	/// <param name="pluginVersion">プラグインバージョン</param>
	void LoadIntetrstitial(string frameId, string unityVersion, string pluginVersion);

	/// <summary>
	/// インタースティシャル広告表示
	/// </summary>
	void ShowInterstitial();

	/// <summary>
	/// インタースティシャル広告解放
	/// </summary>
	void DismissInterstitial();

	/// <summary>
	/// インタースティシャル広告破棄
	/// </summary>
	void DestroyInterstitial();
}
}
