/*
 * Builds a system message by fetching its text by ID and filling it with values resolved from game
 * data: card and item names, other messages, trophy text, stage names and friend names. The static
 * Replace calls need the singleton instance, whose replaceParams list is rebuilt on every call.
 * The converter overload splits its objects into parallel value and type lists. The list overload
 * converts each pair through Convert and passes the resulting array to MsgManager.ReplaceName.
 * GetPrice formats a shop price by the store currency.
 */
using System.Collections.Generic;

using UnityEngine;
using SolviVik;

namespace Sollanex {
    public class MsgReplaceManager : SolviVik.SingletonMonoBehaviour<MsgReplaceManager> {

        // 演算作成のList
        private List<string> replaceParams = new List<string>();

        /// <summary>
        /// Messageの演算
        /// </summary>
        /// <param name="_msgID">Message_ID</param>
        public static string Replace(string _msgID, List<MessageReplaceParamConverter> _repParamList) {

            // A null list returns null, the same as every other failure here, so callers must
            // treat null as no message.
            if (_repParamList == null) {
                return null;
            }
            List<string> valueList = new List<string>();
            List<MsgReplaceRuleType.ID> typeList = new List<MsgReplaceRuleType.ID>();
            //              演算_Listを作成
            foreach (MessageReplaceParamConverter repParam in _repParamList) {
                typeList.Add(repParam.type);
                valueList.Add(repParam.value);
            }
            return Replace(_msgID, valueList, typeList);
        }

        /// <summary>
        /// Messageの演算
        /// </summary>
        /// <param name="_msgID">Message_ID</param>
        public static string Replace(string _msgID, List<string> _valueList, List<MsgReplaceRuleType.ID> _typeList) {

            // The instance is needed because replaceParams is an instance field; without the
            // singleton, null is returned.
            MsgReplaceManager mrm = SolviVik.SingletonMonoBehaviour<MsgReplaceManager>.instance;
            if (null == mrm) {
                return null;
            };

            if (_msgID == null) {
                return null;
            };
            if (_typeList == null) {
                return null;
            };
            if (_valueList == null) {
                return null;
            };

            // The template is always looked up as a system message.
            string msgData = SolviVik.MsgManager.GetText(_msgID, MsgType.ID.MSG_TYPE_SYSTEM);
            if (msgData == null) {
                return null;
            }

            // A fresh list per call keeps parameters from an earlier call out of this message.
            mrm.replaceParams = new List<string>();

            for (int i = 0; i < _typeList.Count; i++) {
                
                // The loop stops at the shorter list. For example, three types and two values give
                // two conversions.
                if (_valueList.Count <= i) {
                    break;
                };
                
                string param = mrm.Convert(_valueList[i], _typeList[i]);
                // A failed conversion is dropped rather than added, so later values move down. For
                // example, an unknown card followed by a valid item makes the item name element 0
                // of the array.
                if (param != null) {
                    mrm.replaceParams.Add(param);
                }
            };

            return SolviVik.MsgManager.ReplaceName(msgData, mrm.replaceParams.ToArray());
        }

        /// <summary>
        /// Unlisted types return null, so their values are dropped in Replace.
        /// </summary>
        private string Convert(string _value, MsgReplaceRuleType.ID _type) {
            switch (_type) {
                case MsgReplaceRuleType.ID.REPLACE_TYPE_CARD_NAME:      return Convert_CardName(_value);
                case MsgReplaceRuleType.ID.REPLACE_TYPE_ITEM_NAME:      return Convert_ItemName(_value);
                case MsgReplaceRuleType.ID.REPLACE_TYPE_MSG_DATA:       return Convert_MsgText(_value);
                case MsgReplaceRuleType.ID.REPLACE_TYPE_ACV_NAME:       return Convert_AchievementName(_value);
                case MsgReplaceRuleType.ID.REPLACE_TYPE_ACV_AREA:       return Convert_ClearStageName(_value);
                case MsgReplaceRuleType.ID.REPLACE_TYPE_FRIEND_NAME:    return Convert_FriendName(_value);
            }
            return null;
        }

        /// <summary>
        /// Value is a card ID; returns the card name, or null when the card is unknown.
        /// </summary>
        private string Convert_CardName(string _value) {
            string cardID = _value;
            CardParamData cardParam = CardDataManager.GetCardParam(cardID);
            if (cardParam != null) {
                return cardParam.cardName;
            }
            return null;
        }

        /// <summary>
        /// Value is an item ID; returns the item name, or null when the item is unknown.
        /// </summary>
        private string Convert_ItemName(string _value) {
            string itemID = _value;
            ItemParamData itemParam = ItemDataManager.GetItemParam(itemID);
            if (itemParam != null) {
                return itemParam.itemName;
            }
            return null;
        }

        /// <summary>
        /// Value is another message ID, also read as a system message, so one message can embed
        /// another.
        /// </summary>
        private string Convert_MsgText(string _value) {
            string msgID = _value;
            string msgText = SolviVik.MsgManager.GetText(msgID, MsgType.ID.MSG_TYPE_SYSTEM);
            if (msgText != null) {
                return msgText;
            }
            return null;
        }

        /// <summary>
        /// The achievement text is the trophy's condText, not a separate name field.
        /// </summary>
        private string Convert_AchievementName(string _value) {
            string trophyID = _value;
            TrophyParamData trophyParam = TrophyDataManager.GetTrophyParam(trophyID);
            if (trophyParam != null) {
                return trophyParam.condText;
            }
            return null;
        }

        private string Convert_ClearStageName(string _value) {
            string trophyID = _value;
            TrophyParamData trophyParam = TrophyDataManager.GetTrophyParam(trophyID);
            if (trophyParam == null) {
                return null;
            }

            // For this type the value is a trophy ID, and the trophy's cond is read as an area
            // number.
            AreaID.ID areaID = AreaID.NUMBER_TO_ID( trophyParam.cond );
            AreaParamData areaParam = AreaDataManager.GetAreaParam(areaID);
            // Area and stage lookups report absence through IsNull instead of a null reference.
            if (areaParam.IsNull()) {
                return null;
            }

            // The name returned is that of the area's terminal stage.
            StageParamData stageParam = StageDataManager.GetTerminalStageData(areaParam);
            if (stageParam.IsNull()) {
                return null;
            }

            return stageParam.stageName;
        }

        private string Convert_FriendName(string _value) {
            string friendID = _value;
            // FindFriend returns -1 when the ID is absent, and GetFriend is only called otherwise.
            if (Work.friendList.FindFriend(friendID) != -1) {
                return Work.friendList.GetFriend(friendID).name;
            } else {
                return null;
            }
        }

        public static string GetPrice(ShopParamData _param) {
            // A JPY store currency shows priceJPY; any other currency code shows priceUSD.
            if (SolviVik.PurchaseManager.GetProductPriceCurrency().Equals("JPY"))
                return SolviVik.MsgManager.GetCurrencyJPY(_param.priceJPY);
            else
                return SolviVik.MsgManager.GetCurrencyUSD(_param.priceUSD);
        }

        /// <summary>
        /// The singleton hooks need no setup or cleanup here.
        /// </summary>
        public override void OnInitialize() {
        }

        public override void OnFinalize() {
        }
    }
}
