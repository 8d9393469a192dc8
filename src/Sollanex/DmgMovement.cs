/*
 * Animates a damage number label. Update first waits delayFrame frames, then delayTime seconds,
 * showing dmgMin; then it counts from dmgMin to dmgMax over limitTime seconds or, with no time
 * limit, over limitFrame frames, and with neither it jumps straight to dmgMax. Progress and the
 * alpha, scale and position tweens are scaled by Work.battle.speed, reapplied whenever that value
 * changes. When the alpha tween finishes, the private Destroy removes the object if isAutoDestroy
 * is set and tells DmgEffect it is complete.
 */
using UnityEngine;

namespace Sollanex
{
	public class DmgMovement : MonoBehaviour
	{
		// 現在表示中のﾀﾞﾒｰｼﾞ値
		public int dmgCnt;
		// 最小ﾀﾞﾒｰｼﾞ値
		public int dmgMin;
		// 最大ﾀﾞﾒｰｼﾞ値
		public int dmgMax;

		public bool isAutoDestroy = true;
		
		// ｱｲｺﾝ表示ｴﾌｪｸﾄのON/OFF
		public bool isDispIcon;
		
		// 移動が完了したか
		public bool isComplete;
		
		// ﾀﾞﾒｰｼﾞのｶｳﾝﾀｱｯﾌﾟが開始されるﾌﾚｰﾑ数
		public int delayFrame;
		
		// ﾀﾞﾒｰｼﾞのｶｳﾝﾀｱｯﾌﾟが開始されるまでの時間
		public float delayTime;
				
		private float frameCount;
		private float timeCount;

		private UILabel uiLabel;
		
		private TweenAlpha twAlpha;
		private TweenScale twScale;
		private TweenPosition twPosition;
		
		private UISpritePj uiIcon;
		
		private float speed = 1f;
		public int tmpFrame = -1;
		public float tmpTime = -1f;

		/// <summary>
		/// -1 marks a tween value not yet captured; SetSpeed stores the original delay or duration
		/// on its first call and restores it on later calls before dividing, so speeds do not
		/// compound: duration 1 at speed 2 becomes 0.5, and a later speed 1 restores 1.
		/// </summary>
		public float twaDelay = -1;
		public float twsDelay = -1;
		public float twpDelay = -1;

		public float twaDuration = -1;
		public float twsDuration = -1;
		public float twpDuration = -1;
		
		/// <summary>
		/// -1 means no reference time; shared by the time delay and CountUpTime.
		/// </summary>
		float tmpTimeCount = -1;
		// {ﾌﾚｰﾑ}のｶｳﾝﾄ終了までの経過時間
		public float limitFrame = -1;

		// {秒数}のｶｳﾝﾄ終了までの経過時間
		public float limitTime = -1;

		// ﾀﾞﾒｰｼﾞの差分ﾌﾚｰﾑ数分ﾌﾚｰﾑ数を補正する値
		public int modifyFrameRatio = 2;

		// ﾀﾞﾒｰｼﾞの差分時間分経過時間を補正する値
		public float modifyTimeRatio = 0.2f;

		private void Start()
		{
			// ﾌﾟﾚﾊﾌﾞに設定されているｺﾝﾎﾟｰﾈﾝﾄの取得
			uiLabel = GetComponentInChildren<UILabel>();
			twAlpha = GetComponent<TweenAlpha>();
			twScale = GetComponent<TweenScale>();
			twPosition = GetComponent<TweenPosition>();
			
			speed = Work.battle.speed;
					
			// The parameterless Destroy resolves to this class's private method, and Set replaces
			// any callbacks already in onFinished.
			EventDelegate.Set(twAlpha.onFinished, Destroy);
			
			// ﾀﾞﾒｰｼﾞ量に合わせてｶｳﾝﾄ時間を補正する
			if (limitTime > 0)
			{
				// Caps limitTime at modifyTimeRatio seconds per damage point: min 0, max 10,
				// limitTime 5 gives 0.5 per point, above 0.2, so limitTime becomes 2. Equal min
				// and max divide by zero to infinity, limitTime becomes 0 and Update no longer
				// takes the time branch.
				CheckTimeRatio();
			}
			else if (limitFrame > 0)
			{
				CheckFrameRatio();
			}

			uiIcon = GetComponentInChildren<UISpritePj>();
			
			// 消しておく
			uiIcon.enabled = false;
		}
		
		private void Update()
		{
			if (delayFrame > 0)
			{
				--delayFrame;
				uiLabel.text = dmgMin.ToString();
				return;
			}
			else if (delayTime > 0)
			{
				if (tmpTimeCount < 0)
				{
					// 待ち時間ｶｳﾝﾄ開始
					tmpTimeCount = Time.time;
					return;
				}
				
				// 待ち時間ｶｳﾝﾄ開始からの経過時間を待機時間から引く
				delayTime -= Time.time - tmpTimeCount;
				// 待ち時間ｶｳﾝﾄ開始を更新
				tmpTimeCount = Time.time;
				
				// 表示待機時間が0以下になったら表示開始
				if (delayTime < 0)
				{
					// Reset so the first CountUpTime call adds no elapsed time and only records
					// its start.
					tmpTimeCount = -1f;
				}

				// 表示待機中はﾀﾞﾒｰｼﾞ最小値のみ表示しておく
				uiLabel.text = dmgMin.ToString();
				
				return;
			}

			// ﾀﾞﾒｰｼﾞのｶｳﾝﾀｱｯﾌﾟ
			if (uiLabel == null)
			{
				uiLabel = GetComponent<UILabel>();
			}
			
			if (limitTime > 0)
			{
				CountUpTime();
			}
			else if (limitFrame > 0)
			{
				CountUpFrame();
			}
			else if (dmgCnt != dmgMax)
			{
				dmgCnt = dmgMax;
				uiLabel.text = dmgCnt.ToString();
			}
		
			// A change in battle speed after Start rescales the tweens.
			if (Mathf.Abs(speed - Work.battle.speed) > 0.001f)
			{
				SetSpeed(Work.battle.speed);
			}

			// ｱｲｺﾝの位置調整
			uiIcon.transform.localPosition = new Vector3(-(uiLabel.printedSize.x + uiIcon.width) / 2f, 7f, 0f);
		}
		
		private void Destroy()
		{	
			if (isAutoDestroy)
			{
				// Object.Destroy takes effect at the end of the frame, so the DmgEffect lookup
				// below still finds the component.
				Destroy(gameObject);
			}
		
			gameObject.GetComponent<DmgEffect>().SetComplete();
		}
		
		/// <summary>
		/// ﾀﾞﾒｰｼﾞ量に合わせてﾀﾞﾒｰｼﾞｶｳﾝﾄ時間のﾌﾚｰﾑ数を補正する
		/// </summary>
		private void CheckFrameRatio()
		{
			float cnt = Mathf.Abs(dmgMax - dmgMin);
			if (limitFrame / cnt > modifyFrameRatio)
			{
				limitFrame = modifyFrameRatio * cnt;
			}
			
		}
		
		/// <summary>
		/// ﾀﾞﾒｰｼﾞ量に合わせてﾀﾞﾒｰｼﾞｶｳﾝﾄ時間を補正する
		/// </summary>
		private void CheckTimeRatio()
		{
			float cnt = Mathf.Abs(dmgMax - dmgMin);
			if (limitTime / cnt > modifyTimeRatio)
			{
				limitTime = modifyTimeRatio * cnt;
			}
		}
		
		/// <summary>
		/// {ﾌﾚｰﾑ}でﾀﾞﾒｰｼﾞをｶｳﾝﾄｱｯﾌﾟ
		/// </summary>
		private void CountUpFrame()
		{	
			// Adds speed rather than 1, so at speed 2 a limitFrame of 30 finishes in 15 updates.
			frameCount += speed;
			if (frameCount >= limitFrame)
			{
				if (uiLabel.text != dmgCnt.ToString())
				{
					uiLabel.text = dmgCnt.ToString();
				}
				dmgCnt = dmgMax;
			}
			else
			{
				// ﾌﾚｰﾑ値の進行度をlimitFrameからの割合で算出して、ﾀﾞﾒｰｼﾞ値の増加量を計算する
				// ｶｳﾝﾄが大きい場合はﾌﾚｰﾑ当たりに増加するﾀﾞﾒｰｼﾞの量も大きくなる
				float ratio = frameCount / limitFrame;
				// Linear blend truncated to int: min 100, max 500, ratio 0.25 gives 200.
				dmgCnt = (int)((1 - ratio) * dmgMin + (ratio) * dmgMax);
				uiLabel.text = dmgCnt.ToString();
			}
		}
		
		/// <summary>
		/// {秒数}でﾀﾞﾒｰｼﾞをｶｳﾝﾄｱｯﾌﾟ
		/// </summary>
		private void CountUpTime()
		{
			// ﾀﾞﾒｰｼﾞｶｳﾝﾄ開始時間からの経過時間をｶｳﾝﾄに足す
			if (tmpTimeCount >= 0)
			{
				// Real time since the previous update, scaled by speed.
				timeCount += (Time.time - tmpTimeCount) * speed;
			}
			
			// 指定秒数以上たったら
			if (timeCount >= limitTime)
			{
				if (uiLabel.text != dmgCnt.ToString())
				{
					uiLabel.text = dmgCnt.ToString();
				}
				dmgCnt = dmgMax;
			}
			else
			{
				// 時間の進行度をlimitTimeからの割合で算出して、ﾀﾞﾒｰｼﾞ値の増加量を計算する
				// ｶｳﾝﾄが大きい場合は1秒当たりに増加するﾀﾞﾒｰｼﾞの量も大きくなる
				float ratio = timeCount / limitTime;
				dmgCnt = (int)((1 - ratio) * dmgMin + (ratio) * dmgMax);
				uiLabel.text = dmgCnt.ToString();
			}
			
			// 前回のｶｳﾝﾄ開始地点を更新
			tmpTimeCount = Time.time;
		}
		
		public void SetSpeed(float _speed)
		{
			speed = _speed;
			
			if (twAlpha == null)
				twAlpha = GetComponent<TweenAlpha>();
			if (twScale == null)
				twScale = GetComponent<TweenScale>();
			if (twPosition == null)
				twPosition = GetComponent<TweenPosition>();
			
			if (twaDuration < 0)
				twaDuration = twAlpha.duration;
			else
				twAlpha.duration = twaDuration;
			if (twaDelay < 0)
				twaDelay = twAlpha.delay;
			else
				twAlpha.delay = twaDelay;
			
			if (twsDuration < 0)
				twsDuration = twScale.duration;
			else
				twScale.duration = twsDuration;
			if (twsDelay < 0)
				twsDelay = twScale.delay;
			else
				twScale.delay = twsDelay;

			if (twpDuration < 0)
				twpDuration = twPosition.duration;
			else
				twPosition.duration = twpDuration;
			if (twpDelay < 0)
				twpDelay = twPosition.delay;
			else
				twPosition.delay = twpDelay;
			
			
			twAlpha.delay /= _speed;
			twScale.delay /= _speed;
			twPosition.delay /= _speed;
			
			twAlpha.duration /= _speed;
			twScale.duration /= _speed;
			twPosition.duration /= _speed;
		}
	}
}
