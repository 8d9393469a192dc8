/*
 * Keeps a single manager of contextual tip texts, keyed by scene and sub-screen. InitParam copies
 * the static tip table into the working list. InitInfo or SetInfoSub then filters that list down
 * to the entries for the current screen and selects the first one. GetText returns the selected
 * entry's message text, and GetNextText advances through the matches cyclically. Every static
 * entry point quietly does nothing, or returns an empty string, until Create has made the
 * instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sollanex
{
	//	TIPS情報の管理
	public class GameInfoManager
	{
		//	インスタンス
		private static GameInfoManager instance_ = null;

		//	現在のシーンとサブ
		private SceneType.ID scnID_;
		/// <summary>
		/// The sub-screen ID is kept alongside the scene, and SetInfoSub reuses the stored scene
		/// when it changes only the sub-screen.
		/// </summary>
		private int subID_;
		//	条件に合致したTIPS
		private List<GameInfoParam> listInfo_ = new List<GameInfoParam>();
		/// <summary>
		/// -1 means no entry is selected; IncNextIdx keeps it at -1 whenever the filtered list is
		/// empty.
		/// </summary>
		private int idxInfo_ = -1;
		//	TIPS設定
		private List<GameInfoParam> listParam_ = new List<GameInfoParam>();

		//	TIPS設定テーブル
		private static readonly ReadOnlyCollection<GameInfoParam>GAME_INFO_PARAM_TBL = Array.AsReadOnly(new GameInfoParam[]{
			new GameInfoParam(SceneType.ID.HOME, 0, "MSG_INFO_HOME_MAIN"),
			new GameInfoParam(SceneType.ID.HOME, 0, "MSG_INFO_HOME_SUB_0"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 0, "MSG_INFO_CARD_MAIN"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 0, "MSG_INFO_CARD_SUB_0"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 1, "MSG_INFO_CARD_DECK_SELECT"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 2, "MSG_INFO_CARD_DECK_EDIT"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 3, "MSG_INFO_CARD_LVUP_BASE"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 4, "MSG_INFO_CARD_LVUP_MATERIAL"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 5, "MSG_INFO_CARD_BUY"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 6, "MSG_INFO_CARD_LVBREAK_SELECT"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 7, "MSG_INFO_CARD_LVBREAK_MATERIAL"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 8, "MSG_INFO_CARD_GRADEUP"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 9, "MSG_INFO_CARD_EQUIP_BASE"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 10, "MSG_INFO_CARD_EQUIP_ITEM"),
			new GameInfoParam(SceneType.ID.CARD_EDIT, 11, "MSG_INFO_CARD_CHECK"),
			new GameInfoParam(SceneType.ID.SUMMON, 0, "MSG_INFO_SUMMON_MAIN"),
			new GameInfoParam(SceneType.ID.SUMMON, 0, "MSG_INFO_SUMMON_SUB_0"),
			new GameInfoParam(SceneType.ID.SHOP, 0, "MSG_INFO_SHOP_MAIN"),
			new GameInfoParam(SceneType.ID.SHOP, 0, "MSG_INFO_SHOP_SUB_0"),
			new GameInfoParam(SceneType.ID.MENU, 0, "MSG_INFO_MENU_MAIN"),
			new GameInfoParam(SceneType.ID.MENU, 0, "MSG_INFO_MENU_SUB_0"),
			new GameInfoParam(SceneType.ID.QUEST, 0, "MSG_INFO_QUEST_MAIN"),
			new GameInfoParam(SceneType.ID.QUEST, 0, "MSG_INFO_QUEST_SUB_0"),
			new GameInfoParam(SceneType.ID.ACHIEVEMENT, 0, "MSG_INFO_MISSION_MAIN"),
			new GameInfoParam(SceneType.ID.ACHIEVEMENT, 0, "MSG_INFO_MISSION_SUB_0"),
			new GameInfoParam(SceneType.ID.MESSAGE, 0, "MSG_INFO_MES_MAIN"),
			new GameInfoParam(SceneType.ID.MESSAGE, 0, "MSG_INFO_MES_SUB_0"),
			new GameInfoParam(SceneType.ID.FRIEND, 0, "MSG_INFO_FRIEND_MAIN"),
			new GameInfoParam(SceneType.ID.FRIEND, 0, "MSG_INFO_FRIEND_SUB_0"),
		});

		//	パラメータ
		public struct GameInfoParam
		{
			public SceneType.ID scnID;
			public int	subID;
			/// <summary>
			/// Holds a message key, not display text; GetText_ resolves it through the message
			/// manager as an info-type message.
			/// </summary>
			public string strText;

			public GameInfoParam(SceneType.ID _scnID, int _subID, string _strText)
			{
				scnID = _scnID;
				subID = _subID;
				strText = _strText;
			}
		}

		//	コンストラクタ
		private GameInfoManager()
		{
			// The constructor itself registers the singleton, so Create returns the existing
			// instance on later calls instead of building another.
			instance_ = this;
		}
		//	生成
		public static GameInfoManager Create()
		{
			GameInfoManager gim = instance;
			if (null == gim)
			{
				gim = new GameInfoManager();
			}
			return gim;
		}
		//	破棄
		public static void Destroy()
		{
			GameInfoManager gim = instance;
			if (null == gim)
			{
				return;
			}
			// Destroy_ has no body, so this call leaves the instance and its lists unchanged.
			gim.Destroy_();
		}
		void Destroy_()
		{
		}

		//	TIPS情報初期化
		public static void InitInfo(SceneType.ID _scnID)
		{
			InitInfo(_scnID, 0);
		}
		public static void InitInfo(SceneType.ID _scnID, int _subID)
		{
			GameInfoManager gim = instance;
			if (null == gim)
			{
				return;
			}
			gim.InitInfo_(_scnID, _subID);
		}
		//	TIPS情報初期化（サブのみ変更）
		public static void SetInfoSub(int _subID)
		{
			GameInfoManager gim = instance;
			if (null == gim)
			{
				return;
			}
			// The filter reruns against the scene already stored, restarting selection at the
			// first match for the new sub-screen.
			gim.InitInfo_(gim.scnID_, _subID);
		}
		private void InitInfo_(SceneType.ID _scnID, int _subID)
		{
			scnID_ = _scnID;
			subID_ = _subID;
			//	条件にあうものを抽出する
			listInfo_.Clear();
			idxInfo_ = -1;
			// Only entries matching both scene and sub-screen are kept, in table order. If
			// InitParam has not run, listParam_ is empty and no tip matches.
			foreach (GameInfoParam _param in listParam_)
			{
				if (!_param.scnID.Equals(_scnID))
				{
					continue;
				}
				if (!_param.subID.Equals(_subID))
				{
					continue;
				}
				listInfo_.Add(_param);
			}
			//	最初のインデックスに移動
			IncNextIdx();
		}

		//	TIPS情報取得（状況に合致するテキストの取得）
		public static string GetText()
		{
			GameInfoManager gim = instance;
			if (null == gim)
			{
				return string.Empty;
			}
			return gim.GetText_();
		}
		private string GetText_()
		{
			//	インデックスが異常な場合は無効として扱う
			//	空の文字を返す
			if (0 > idxInfo_)
			{
				return string.Empty;
			}
			// Together with the check above, this returns an empty string instead of throwing when
			// no entry is selected.
			if (idxInfo_ >= listInfo_.Count)
			{
				return string.Empty;
			}
			return SolviVik.MsgManager.GetText(listInfo_[idxInfo_].strText, MsgType.ID.MSG_TYPE_INFO);
		}

		//	TIPS情報取得（次のテキストの取得）
		//	情報が複数ある場合は順序に従い表示する
		public static string GetNextText()
		{
			GameInfoManager gim = instance;
			if (null == gim)
			{
				return string.Empty;
			}
			return gim.GetNextText_();
		}
		private string GetNextText_()
		{
			// The index is advanced before reading. For example, the HOME scene at sub 0 matches
			// two entries, so successive calls give index 1, then 0, then 1.
			IncNextIdx();
			return GetText_();
		}

		//	インデックスを進める
		private void IncNextIdx()
		{
			idxInfo_ ++;
			if (idxInfo_ >= listInfo_.Count)
			{
				// Past the end the index wraps to the first entry, so repeated calls cycle through
				// the matches.
				idxInfo_ = (0 < listInfo_.Count) ? 0 : (-1);
			}
		}

		//	パラメータ初期化
		public static void InitParam()
		{
			GameInfoManager gim = instance;
			if (null == gim)
			{
				return;
			}
			// A fresh list is copied from the read-only table each call, discarding the previous
			// parameters; filtering in InitInfo_ reads only this copy.
			gim.listParam_ = new List<GameInfoParam>(GAME_INFO_PARAM_TBL);
		}

		//	インスタンス
		static GameInfoManager instance
		{
			get
			{
				return instance_;
			}
		}
	}
}
