/*
 * Update runs one part at a time each frame: it waits until the current part's time runs out,
 * steps partIdx_, then either fires onFinished once the index reaches setting_.count or starts the
 * next part in PlayPart_ once its animation is ready. CreateDemo only resets state and stores the
 * setting, so playback begins on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// デモ再生: DemoSetting のパートを順に親の下へ作って再生し, 最後のパートが終わると
	/// onFinished を呼ぶ. 作ったパートは重ねたまま残し, ForceDestroy で消す.
	/// </summary>
	public class UIPlayDemoAnimation : MonoBehaviourPjBase
	{
		public List<EventDelegate> onFinished = new List<EventDelegate>();

		private DemoSetting			setting_		= null;		// 再生中のデモ (null = 再生していない)
		private Transform			parent_			= null;
		private int					partIdx_		= 0;		// 今のパート
		private bool				isPartPlaying_	= false;
		private float				partTime_		= 0f;		// 今のパートの経過時間
		private float				partLength_		= 0f;		// 今のパートの長さ
		private List<GameObject>	partList_		= new List<GameObject>();

		/// <summary>
		/// デモを最初のパートから再生する (前のデモは消す).
		/// </summary>
		public void CreateDemo( DemoSetting _setting, Transform _parent )
		{
			ForceDestroy();

			setting_ = _setting;
			parent_ = _parent;
		}

		/// <summary>
		/// 今のパートを終わらせる (次のパートへ, 最後なら終了).
		/// </summary>
		public void SkipAnim()
		{
			if( isPartPlaying_ )
			{
				// The next Update adds deltaTime and finds partTime_ no longer below partLength_,
				// so the part ends there; with no part playing this does nothing.
				partTime_ = partLength_;
			}
		}

		/// <summary>
		/// 再生を止め, 作ったパートを消す. onFinished は呼ばない.
		/// </summary>
		public void ForceDestroy()
		{
			foreach( GameObject go in partList_ )
			{
				if( null != go ) { NGUITools.Destroy( go ); }
			}
			partList_.Clear();

			setting_ = null;
			parent_ = null;
			partIdx_ = 0;
			isPartPlaying_ = false;
		}

		protected override void Update()
		{
			base.Update();

			if( null == setting_ ) { return; }

			if( isPartPlaying_ )
			{
				partTime_ += Time.deltaTime;
				if( partTime_ < partLength_ ) { return; }

				isPartPlaying_ = false;
				partIdx_++;
			}

			// 全パート終了
			if( partIdx_ >= setting_.count )
			{
				// This is cleared before the callbacks run, so a listener that calls CreateDemo
				// keeps its new setting.
				setting_ = null;
				EventDelegate.Execute( onFinished );
				return;
			}

			// 次のパート (読み込み待ち)
			DemoData data = setting_.GetDemoData( partIdx_ );
			// While the animation is not ready, isPartPlaying_ stays false and partIdx_ is
			// unchanged, so the same part is tried again next frame.
			if( !data.isExsitAnim() ) { return; }

			PlayPart_( data );
		}

		private void PlayPart_( DemoData _data )
		{
			partTime_ = 0f;
			partLength_ = _data.time;
			isPartPlaying_ = true;

			// With no URL the part is only a wait of data.time seconds.
			if( string.IsNullOrEmpty( _data.animURL ) ) { return; }

			GameObject go = NGUITools.AddChild( parent_.gameObject, ResourceManager.GetRes<GameObject>( _data.animURL ) );
			partList_.Add( go );

			Animation anim = go.GetComponent<Animation>();
			if( null == anim ) { return; }

			string clipName = _data.clipName;
			if( string.IsNullOrEmpty( clipName ) && null != anim.clip )
			{
				clipName = anim.clip.name;
			}
			if( string.IsNullOrEmpty( clipName ) ) { return; }

			anim.Play( clipName );
			// A time of 0 or less takes the clip's length, e.g. time 0 with a 2.5 s clip plays 2.5
			// s.
			if( 0f >= partLength_ )
			{
				partLength_ = anim[clipName].length;
			}
		}
	}
}
