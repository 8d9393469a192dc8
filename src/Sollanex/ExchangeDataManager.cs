/*
 * Keeps exchange entries loaded from json/exchangeParam in a dictionary keyed by string and offers
 * static lookups. The base class drives loading through GetURL and CreateDic, and the lookups
 * return empty results while no instance exists. GetParamList filters by exchange type and, for
 * display, keeps only entries with a positive dispIdx, sorted by it.
 */
using System.Collections.Generic;

namespace Sollanex
{
    /// <summary>
    /// 交換データマネージャ.
    /// </summary>
    public class ExchangeDataManager : SolviVik.ParamDataManagerBase< ExchangeDataManager >
    {
        /// <summary>
        /// パラメータデータ配列.
        /// </summary>
        private Dictionary<string, ExchangeParamData> dicExchangeParam_ = new Dictionary<string, ExchangeParamData>(); 

        /// <summary>
        /// URL.
        /// </summary>
        private enum JSON_URL_TYPE
        {
            /// <summary>
            /// Values must match positions in JSON_URL_LIST, since CreateDic casts the index it
            /// receives to this enum.
            /// </summary>
            EXCHANGE_PARAM = 0,
        }

        /// <summary>
        /// 読み込みジェイソンパス.
        /// </summary>
        private static readonly string[] JSON_URL_LIST =
        {
            "json/exchangeParam",
        };

        /// <summary>
        /// パラメータ取得.
        /// </summary>
        /// <returns>The parameter data.</returns>
        public static ExchangeParamData GetParamData(string _exchanegID)
        {
            ExchangeParamData param = new ExchangeParamData();

            ExchangeDataManager instance = SolviVik.ParamDataManagerBase<ExchangeDataManager>.instance;
            if(null == instance)
            {
                return param;
            }

            // The fresh empty object is passed as the fallback for an absent ID.
            param = instance.dicExchangeParam_.SafeGetValue(_exchanegID, param);
            return param;
        }

        /// <summary>
        /// パラメータ取得.
        /// </summary>
        /// <returns>The parameter data.</returns>
        public static bool GetParamData(string _exchanegID, ref ExchangeParamData _param)
        {
            _param = GetParamData(_exchanegID);
            // True only when the returned entry has a non-empty exchangeID.
            return !_param.IsNull();
        }

        /// <summary>
        /// リスト取得.
        /// </summary>
        /// <returns>The parameter list.</returns>
        /// <param name="_type">Type.</param>
        /// <param name="_isDisp">If set to <c>true</c> is disp.</param>
        public static List<ExchangeParamData> GetParamList(ExchangeType.ID _type, bool _isDisp)
        {
            List<ExchangeParamData> list = new List<ExchangeParamData>();

            ExchangeDataManager instance = SolviVik.ParamDataManagerBase<ExchangeDataManager>.instance;
            if (null == instance)
            {
                return list;
            }

            foreach (KeyValuePair<string, ExchangeParamData> key_value in instance.dicExchangeParam_)
            {
                if (!key_value.Value.type.Equals(_type))
                {
                    continue;
                }

                // Entries never given a dispIdx keep -1 from Init, so they are left out of display
                // lists. With _isDisp false, the order follows dictionary enumeration.
                if (_isDisp && 0 >= key_value.Value.dispIdx)
                {
                    continue;
                }

                // 条件を満たしたら表示.
                list.Add(key_value.Value);
            }

            // 表示ならソートして返しましょう.
            if (_isDisp)
            {
                // Sorts ascending by dispIdx. Example: dispIdx 3, 0 and 1 with _isDisp true give
                // 1, 3. List.Sort is unstable, so equal dispIdx values have no fixed order.
                list.Sort(ExchangeParamData.SortCB_DispIdx);
            }

            return list;
        }
        
        /// <summary>
        /// 辞書生成処理.
        /// </summary>
        /// <param name="_idx">Index.</param>
        /// <param name="_listJson">_list json.</param>
        protected override void CreateDic(int _idx, List<object> _listJson)
        {
            JSON_URL_TYPE eUrlType = (JSON_URL_TYPE)_idx;
            // An index with no matching case leaves the dictionary untouched.
            switch (eUrlType)
            {
                case JSON_URL_TYPE.EXCHANGE_PARAM:
                    {
                        this.CreateParamData(dicExchangeParam_, _listJson);
                    }
                    break;
            }

        }

        /// <summary>
        /// Jsonデータのロードpathリスト取得.
        /// </summary>
        /// <returns>The UR.</returns>
        protected override string[] GetURL()
        {
            return JSON_URL_LIST;
        }

    }
}
