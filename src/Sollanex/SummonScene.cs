/*
 * Loads the summon level and ends it with a close animation. On an end request, Update starts
 * UISummon's close animation once. The animation's callback sets isEnd_, which Update then returns
 * through isEnd.
 */
using SolviVik;
using UnityEngine;

namespace Sollanex
{
	//--------------------------------
	//  召喚画面への遷移を管理するクラス
	//--------------------------------
	public class SummonScene : SceneBase
	{
		/// <summary>
		/// True from the start of the close animation until its callback has set isEnd_.
		/// </summary>
		private bool	isClosing_;

		public SummonScene()
		{
			//必要なシーン名を登録すると同時に読み込む
			ApplicationLoadLevelAsync( SceneName.Summon );
		}

		//delete前処理
		public override void Destroy()
		{
		}

		//！！初期化系処理（ここから）！！
		public override void Init()
		{
			isClosing_ = false;
		}
		//！！初期化系処理（ここまで）！！

		//更新
		public override bool Update()
		{
			// Clearing isReqEnd_ and setting isClosing_ makes sure PlayCloseAnime starts only once
			// per end request.
			if ( isReqEnd_ && !isClosing_ )
			{
				UISummon.instance.PlayCloseAnime( () =>
				                              	{
				                              		// Runs when the close animation finishes; until then
				                              		// Update keeps returning without ending.
				                              		isEnd_         = true;

				                              	} );
				isReqEnd_ = false;
				isClosing_ = true;
			}

			// Resets the closing flag once the end is reached, so a later end request can play the
			// animation again.
			if ( isClosing_ && isEnd_ )
			{
		    		isClosing_ = false;
			}
			return isEnd;
		}

		//BGM再生
		public override void PlayBGM()
		{
			// This override plays a looping sound effect instead of a music track; StopBGM stops
			// the same effect.
			GameSound.PlaySE( SoundID.ID.SE_ENV_SUMMON_01, 1 );
		}
		//BGM停止
		public override void StopBGM()
		{
			GameSound.StopSE( SoundID.ID.SE_ENV_SUMMON_01 );
		}
	}
}
