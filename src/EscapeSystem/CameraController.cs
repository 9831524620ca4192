using UnityEngine;

namespace EscapeSystem
{
	/// <summary>
	/// カメラの演出。一回きりのアニメーションの終わりを知らせる
	/// </summary>
	public class CameraController : MonoBehaviour
	{
		string state;

		public event System.Action<string> OnAnimaFinish;

		public void AnimationPlay(string state)
		{
			this.state = state;
			GetComponent<Animator>().Play(state);
		}

		/// <summary>
		/// The animation event at the end of a one-shot state calls this.
		/// </summary>
		void AnimaEnd()
		{
			if (OnAnimaFinish != null) OnAnimaFinish(state);
		}
	}
}
