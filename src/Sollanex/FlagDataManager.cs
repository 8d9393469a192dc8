/*
 * Loads user and local flag definitions from two JSON files into separate dictionaries keyed by
 * flag name, each entry giving a bit position. The base class drives loading through GetURL and
 * CreateDic, whose index selects which dictionary a file fills. Lookups accept either an enum ID,
 * converted to a name by ID_TO_NAME, or the name itself. They return a default FlagParamData when
 * the instance or the name is missing.
 */
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// Flag data manager.
    /// </summary>
    public class FlagDataManager : ParamDataManagerBase< FlagDataManager >
    {
        /// <summary>
        /// パラメータデータ配列.
        /// </summary>
        private Dictionary <string, FlagParamData> dicUserFlagParam_ = new Dictionary <string, FlagParamData>();

        /// <summary>
        /// パラメータデータ配列.
        /// </summary>
        private Dictionary <string, FlagParamData> dicLocalFlagParam_ = new Dictionary <string, FlagParamData>();


        /// <summary>
        /// URL.
        /// </summary>
        private enum JSON_URL_TYPE
        {
            /// <summary>
            /// Order must match JSON_URL_LIST: index 0 is the user file and 1 the local file.
            /// </summary>
            USER_FLAG_PARAM    = 0,
            LOCAL_FLAG_PARAM   = 1,
        }

        /// <summary>
        /// 読み込みジェイソンパス.
        /// </summary>
        private static readonly string[] JSON_URL_LIST =
        {
            "json/userFlagParam",
            "json/localFlagParam",
        };

        //-----------------------------------------------------
        #region ユーザーフラグ.

        /// <summary>
        /// パラメータ取得.
        /// </summary>
        /// <returns>The param.</returns>
        /// <param name="_flagID">Flag.</param>
        private static FlagParamData GetFlagParam(UserFlagID.ID _flagID)
        {
            // The enum overloads of GetFlagParam are told apart only by parameter type,
            // UserFlagID.ID here and LocalFlagID.ID below.
            return GetUserFlagParam(UserFlagID.ID_TO_NAME(_flagID));
        }

        /// <summary>
        /// ユーザーフラグパラメータ取得.
        /// </summary>
        /// <returns>The user flag param.</returns>
        /// <param name="_flagID">Flag identifier.</param>
        private static FlagParamData GetUserFlagParam(string _flagID)
        {
            FlagParamData param = new FlagParamData();

            FlagDataManager instance = ParamDataManagerBase<FlagDataManager>.instance;
            if(null == instance)
            {
                return param;
            }

            // A missing name falls back to the fresh FlagParamData, whose bit is 0 from Init.
            param = instance.dicUserFlagParam_.SafeGetValue(_flagID, param);

            return param;
        }


        /// <summary>
        /// ユーザーフラグ取得.
        /// </summary>
        /// <returns>The user flag.</returns>
        /// <param name="_flagID">Flag.</param>
        public static int GetFlagBit(UserFlagID.ID _flagID)
        {
            // Returns 0 both for an unknown flag and for a flag defined at bit 0, so the result
            // alone cannot show that a flag exists.
            return GetFlagParam(_flagID).bit;
        }

        /// <summary>
        /// ユーザーフラグ取得.
        /// </summary>
        /// <returns>The user flag.</returns>
        /// <param name="_flagID">Flag identifier.</param>
        public static int GetUserFlagBit(string _flagID)
        {
            return GetUserFlagParam(_flagID).bit;
        }

        #endregion
        //-----------------------------------------------------
        #region ローカルフラグ.

        /// <summary>
        /// ローカルフラグパラメータ取得.
        /// </summary>
        /// <returns>The local flag param.</returns>
        /// <param name="_flagID">Flag.</param>
        private static FlagParamData GetFlagParam(LocalFlagID.ID _flagID)
        {
            return GetLocalFlagParam(LocalFlagID.ID_TO_NAME(_flagID));
        }

        /// <summary>
        /// ローカルフラグパラメータ取得.
        /// </summary>
        /// <returns>The local flag param.</returns>
        /// <param name="_flagID">Flag identifier.</param>
        private static FlagParamData GetLocalFlagParam(string _flagID)
        {
            FlagParamData param = new FlagParamData();

            FlagDataManager instance = ParamDataManagerBase<FlagDataManager>.instance;
            if(null == instance)
            {
                return param;
            }

            // Same fallback as the user lookup: an absent name gives bit 0.
            param = instance.dicLocalFlagParam_.SafeGetValue(_flagID, param);

            return param;
        }

        /// <returns>The local flag.</returns>
        /// <param name="_flagID">Flag.</param>
        public static int GetFlagBit(LocalFlagID.ID _flagID)
        {
            // Resolves the local flag name first, then reads its bit; unknown IDs give 0.
            return GetFlagParam(_flagID).bit;
        }

        /// <summary>
        /// ローカルフラグの取得.
        /// </summary>
        /// <returns>The local flag.</returns>
        /// <param name="_flagID">Flag identifier.</param>
        public static int GetLocalFlagBit(string _flagID)
        {
            return GetLocalFlagParam(_flagID).bit;
        }

        #endregion
        //-----------------------------------------------------

        /// <summary>
        /// ユーザーフラグIDリスト取得.
        /// </summary>
        /// <returns>The user flag identifier list.</returns>
        public static List<string> GetUserFlagIDList()
        {
            List<string> list = new List<string>();

            FlagDataManager instance = ParamDataManagerBase<FlagDataManager>.instance;
            if(null == instance)
            {
                return list;
            }

            // Copies the keys into a new list, so callers may change it freely; the order is the
            // dictionary's enumeration order.
            list = new List<string>(instance.dicUserFlagParam_.Keys);

            return list;
        }

        /// <summary>
        /// ローカルフラグIDリスト取得.
        /// </summary>
        /// <returns>The local flag identifier list.</returns>
        public static List<string> GetLocalFlagIDList()
        {
            List<string> list = new List<string>();

            FlagDataManager instance = ParamDataManagerBase<FlagDataManager>.instance;
            if(null == instance)
            {
                return list;
            }

            // Works like the user list but over the local dictionary; an empty list means no
            // instance or no entries.
            list = new List<string>(instance.dicLocalFlagParam_.Keys);

            return list;
        }

        /// <summary>
        /// 辞書生成処理.
        /// </summary>
        /// <param name="_idx">Index.</param>
        /// <param name="_listJson">_list json.</param>
        protected override void CreateDic(int _idx, List<object> _listJson)
        {
            // Indexes other than 0 and 1 fall to default and load nothing.
            switch ((JSON_URL_TYPE)_idx)
            {
                case JSON_URL_TYPE.USER_FLAG_PARAM:
                {
                    this.CreateParamData(dicUserFlagParam_, _listJson);
                }
                break;

                case JSON_URL_TYPE.LOCAL_FLAG_PARAM:
                {
                    this.CreateParamData(dicLocalFlagParam_, _listJson);
                }
                break;

                default:
                    break;
            }
        }

        /// <summary>
        /// フラグ辞書をベリファイ.
        /// </summary>
        /// <param name="_dic">Dic.</param>
        [System.Diagnostics.Conditional("ENABLE_VERIFY_DIC")]
        private void VerifyDicFlag(Dictionary <string, FlagParamData> _dic)
        {
            // Calls to this method are compiled only when ENABLE_VERIFY_DIC is defined; it checks
            // that no two flags share a bit position.
            Dictionary<int, int> dicBit = new Dictionary<int, int>();
            foreach(FlagParamData param in _dic.Values)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so two flags with the
                // same bit stop the check with an exception. Example: flags at bits 3, 5 and 3
                // throw on the third entry.
                dicBit.Add(param.bit, 0);
            }
        }

        /// <summary>
        /// Jsonデータのロードpathリスト取得.
        /// </summary>
        /// <returns>The UR.</returns>
        protected override string[] GetURL()
        {
            // Returns the shared static array itself, not a copy.
            return JSON_URL_LIST;
        }

    }
}
