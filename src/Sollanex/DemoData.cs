using UnityEngine;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// デモの1パート: アニメーションのプレハブ(Resources のパス)と, 再生するクリップと長さ.
	/// プレハブは isExsitAnim が呼ばれた時に読み込み始める.
	/// </summary>
	[System.Serializable]
	public class DemoData
	{
		[SerializeField]
		private string animURL_ = string.Empty;		// プレハブ (空 = アニメーション無し, 長さだけ待つ)
		[SerializeField]
		private string clipName_ = string.Empty;	// クリップ (空 = プレハブの既定のクリップ)
		[SerializeField]
		private float time_ = 0f;					// パートの長さ(秒) (0 = クリップの長さ)

		public string	animURL		{ get { return animURL_; } }
		public string	clipName	{ get { return clipName_; } }
		public float	time		{ get { return time_; } }

		/// <summary>
		/// アニメーションのプレハブが読み込み済みか (未読込なら読み込み始める).
		/// </summary>
		public bool isExsitAnim()
		{
			if( string.IsNullOrEmpty( animURL_ ) ) { return true; }

			if( !ResourceManager.IsExist( animURL_ ) )
			{
				if( !ResourceManager.IsLoading( animURL_ ) ) { ResourceManager.Load( animURL_ ); }
				return false;
			}
			return null != ResourceManager.GetRes<GameObject>( animURL_ );
		}
	}
}
