/*
 * Holds the item parameter table, keyed by item ID, on a ParamDataManagerBase singleton and serves
 * copies of it through static getters. GetURL supplies the single JSON path. CreateDic turns the
 * parsed list for index 0 into ItemParamData entries through CreateParamData, then runs VerifyDic
 * over the result. Every getter returns an empty record or an empty list when no instance exists,
 * instead of throwing.
 */
using UnityEngine;

using System.Collections.Generic;

using SolviVik;
using Sollanex;

namespace Sollanex
{
    /// <summary>
    /// アイテムパラメータ管理専用クラス
    /// ・アイテム基本情報リードのみ(アイテム使用の効果などはアイテム使用処理に書く)
    /// 全アイテムID昇順(シリアルは単なる連番でソートの固有キーとして利用)
    /// </summary>
    public class ItemDataManager : SolviVik.ParamDataManagerBase<ItemDataManager>
    {
        /// <summary>
        /// Values are indexes into JSON_URL_LIST, so the order here must match that array.
        /// </summary>
        private enum JSON_URL_TYPE
        {
            ITEM_PARAM = 0,    // アイテムパラメータ.
        }

        //----------------------------------------------------------------------------
        // 静的リソース
        private static readonly string[] JSON_URL_LIST =
        {   // アイテムパラメータ.
            "json/itemParam",    // アイテムパラメータ.
        };

        //----------------------------------------------------------------------------
        // 静的ゲッター.

        // アイテムパラメータ取得
        public static ItemParamData GetItemParam(string _itemID)
        {
            ItemParamData param = new ItemParamData();
            ItemDataManager manager = instance;
            if (null == manager) { return param; }
            // The empty record is passed as the fallback value for an item ID that is not in the
            // dictionary.
            param = manager.dicItemParam_.SafeGetValue(_itemID, param);
            return param;
        }

        public static bool GetItemParam(string _itemID, ref ItemParamData _ret)
        {
            _ret = GetItemParam(_itemID);
            // True only when the record has a non-empty itemID; _ret is assigned either way.
            return (false == _ret.IsNull());
        }

        // アイテムIDリスト取得
        public static List<string> GetItemIDList()
        {
            ItemDataManager manager = instance;
            if (null == manager) { return new List<string>(); }
            // Copies the keys into a new list, so callers can change the result without touching
            // the dictionary.
            return new List<string>(manager.dicItemParam_.Keys);
        }

        // アイテムパラメータリスト取得
        public static List<ItemParamData> GetItemParamList()
        {
            ItemDataManager manager = instance;
            if (null == manager) { return new List<ItemParamData>(); }
            return new List<ItemParamData>(manager.dicItemParam_.Values);
        }

        public static ItemParamData[] ItemParamValues()
        {
            return GetItemParamList().ToArray();
        }
        //----------------------------------------------------------------------------
        // プロパティ.
        private Dictionary<string, ItemParamData> dicItemParam_ = new Dictionary<string, ItemParamData>();

        //========================================================================
        // コンストラクタ.
        public ItemDataManager()
        {
            /* DO NOTHING */
        }


        //========================================================================
        // 派生クラスで実装するメソッド群.
        //------------------------------------------------------------------------
        // リソースから各辞書を生成.
        protected override void CreateDic(int _idx, List<object> _listJson)
        {   // _listObject はlistJson で渡すので単純にキャストしてくれればOK.

            // Index values other than ITEM_PARAM fall through the switch, but VerifyDic still runs
            // afterwards.
            JSON_URL_TYPE url_type = (JSON_URL_TYPE)_idx;
            switch (url_type)
            {
            case JSON_URL_TYPE.ITEM_PARAM:
                {
                    CreateParamData(dicItemParam_, _listJson);
                    break;
                }
            }
            
            // 確認用処理
            VerifyDic(dicItemParam_);
        }

        // 確認用処理
        [System.Diagnostics.Conditional("ENABLE_VERIFY_DIC")]
        private void VerifyDic(Dictionary<string, ItemParamData> _dic)
        {
            // シリアル番号の欠損チェック
            Dictionary<int, int> work = new Dictionary<int, int>();
            // The Conditional attribute removes every call to this method unless ENABLE_VERIFY_DIC
            // is defined.
            foreach (var v in _dic.Values)
            {   // 入れておいて1づつ増分アルゴリズムで存在をチェック. (ソートが必要ないように・・)
                // Dictionary.Add throws on a repeated serialNo, so a duplicate fails here before
                // the sequence check runs.
                work.Add(v.serialNo, 0);
            }

            // Checks keys 1 through Count-1. For serials 0, 1 and 2 the count is 3, so keys 1 and
            // 2 are asserted present.
            for (var i = 1; i < work.Count; ++i)
            {
                DebugUtils.Assert(work.ContainsKey(i) == true,
                    "連番が補完されていません Serial = " + i);
            }

            // ソートキーの重複チェック
            work.Clear();
            foreach (var v in _dic.Values)
            {   // アイテム番号. 0は除外
                // Items with itemNo zero or less are left out of both the duplicate check and the
                // sequence check.
                if (0 >= v.itemNo) { continue; }

                // キーが重複するとエラー.
                work.Add(v.itemNo, 0);
            }

            for (var i = 1; i < work.Count; ++i)
            {
                DebugUtils.Assert(work.ContainsKey(i) == true,
                    "連番が補完されていません ItemNo = " + i);
            }
        }

        //------------------------------------------------------------------------
        protected override string[] GetURL()
        {   // 静的リソース
            return JSON_URL_LIST;
        }

    }
}
