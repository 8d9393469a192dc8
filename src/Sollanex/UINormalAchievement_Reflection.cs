/*
 * Builds the achievement list in a coroutine, one row per trophy, using small helpers that find a
 * named locator under a row and then set a label, queue a reward card or add a prefab part. It
 * refills btnToTrophy and creatingCardSprite, which other members of the class read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex {
	public partial class UINormalAchievement {
		/// <summary>
		/// trophyData をリストの行にする. 行は infoWindow, その中に状態のプレート
		/// (未達成 notComplete / 報酬あり getReward / 受取済 complete), 報酬ありならNEWと報酬ボタン,
		/// 受取済ならチェック. カードは Update で1フレーム1枚ずつ作る.
		/// </summary>
		IEnumerator ReflectionCoroutine() {
			// GridInitialize で消した行がフレームの終わりに消えるのを待つ
			yield return 0;

			// Both are cleared because the rows and buttons they pointed at have been removed.
			btnToTrophy.Clear();
			creatingCardSprite.Clear();

			var _scrollView = uiRoot.achievementWindow.scrollView;
			var _prefab = prefabBox.achievementWindow;

			foreach(TrophyWork _trophyWork in trophyData) {
				TrophyParamData _param = _trophyWork.trophyParam;
				Transform _row = _scrollView.AddInGrid(_prefab.infoWindow).transform;

				SetRowLabel(_row, "label_title", _param.title);
				SetRowLabel(_row, "label_text", _param.condText);
				// The reward line joins MSG_REWARD, the reward name and an x with the count, so a
				// count of 3 ends in "x3".
				SetRowLabel(_row, "label_reward", AchievementSequence.MSG_REWARD + " " + _param.rewardName + " x" + _param.itemReward.num);

				// 報酬のカード
				QueueCardSprite(_row, "L_card", _param.itemReward);
				if(!_param.itemSubReward.IsNull()) {
					QueueCardSprite(_row, "L_card_1", _param.itemSubReward);
				}

				// 状態
				GameObject _state;
				// Taken is checked first, so a taken trophy shows the complete plate whether or
				// not it also counts as clear.
				if(_trophyWork.IsMine()) {
					_state = _prefab.complete;
				} else if(_trophyWork.IsClear()) {
					_state = _prefab.getReward;
				} else {
					_state = _prefab.notComplete;
				}
				AddRowPart(_row, "L_state", _state);

				if(_trophyWork.IsMine()) {
					AddRowPart(_row, "L_check", _prefab.check);
				} else if(_trophyWork.IsClear()) {
					AddRowPart(_row, "L_new", _prefab.newLabel);

					// 報酬を受け取るボタン
					Transform _parent = AddRowPart(_row, "L_PH_btn_common", _prefab.btn).transform;
					AchievementBtn _btn = NGUITools.AddMissingComponent<AchievementBtn>(_parent.FindChild("root/btn_common").gameObject);
					_btn.SetLabel(_parent.FindChild("root/btn_common/Label_btn_common").GetComponent<UILabel>());
					_btn.SetText(MsgManager.GetText("MSG_ID_SYS_BUTTON_RECV", MsgType.ID.MSG_TYPE_SYSTEM));	// うけとる
					_btn.isEnableBtn = true;

					// Only rows whose reward can be claimed get a button, and each button is
					// mapped to its trophy for the reward handler.
					btnToTrophy.Add(_btn, _trophyWork);
					EventDelegate.Add(_btn.onClick, GetAchievementReward);
				}
			}

			// The grid is laid out once, after every row has been added.
			_scrollView.GridReflection();
		}

		void SetRowLabel(Transform _row, string _name, string _text) {
			Transform _locator = _row.SafeFindChildren(_name);
			if(null != _locator) {
				_locator.GetComponent<UILabel>().text = _text;
			}
		}

		void QueueCardSprite(Transform _row, string _name, ItemData _item) {
			Transform _locator = _row.SafeFindChildren(_name);
			if(null != _locator) {
				CardSpriteM _sprite = NGUITools.AddChild<CardSpriteM>(_locator.gameObject);
				creatingCardSprite.Enqueue(new KeyValuePair<CardSpriteM, ItemData>(_sprite, _item));
			}
		}

		/// <summary>
		/// 行の置き場(無ければ行)の下にプレハブを置く.
		/// </summary>
		GameObject AddRowPart(Transform _row, string _name, GameObject _prefab) {
			Transform _locator = _row.SafeFindChildren(_name);
			// If the locator is missing, the part goes straight under the row instead of failing.
			return NGUITools.AddChild((null != _locator) ? _locator.gameObject : _row.gameObject, _prefab);
		}
	}
}
