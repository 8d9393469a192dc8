/*
 * Composes a phantom card. Offline, the result is computed locally: the target card's core cost,
 * the combined experience from the material cards, and a result list built through
 * DummyItemHandler. The target and material UUIDs are resolved through Work.bag, and the target's
 * CalcExp runs before the reply is assembled.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using MiniJSON;
    using Sollanex;

    public class PhantomComposeConnection : ConnectionBase
    {
        public PhantomComposeConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new PhantomComposeReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new PhantomComposeReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            // 受信データの解体
            Dictionary<string, object> recvData = DummyParser(_data);
            string materialTargetsJson = (string)recvData["materialTargets"];
            // materialTargets arrives as a JSON string, and it decodes to a list of material
            // UUIDs.
            List<object> materialTargets = Json.Deserialize(materialTargetsJson) as List<object>;
            int targetUUID = (int)ImpOperator.Cast(recvData["target"]);

            //元データ
            CardWork target = Work.bag.Find(targetUUID) as CardWork;


            // 応答用データ
            DummyItemHandler item = new DummyItemHandler();
            // Core cost scales with level. For example, a base core of 100 at lv 5 gives 500.
            int coreNum = target.GetLvUpBaseCore() * target.lv;
            item.Collect(ItemDataConverter.getCoreData(coreNum), "PHANTOM_COMPOSE");

            // 素材データの経験値計算
            int exp = 0;
            foreach (object obj in materialTargets)
            {
                int uuid = (int)ImpOperator.Cast(obj);
                CardWork_Base data = Work.bag.Find(uuid);
                int cp = data.GetLvUpExp();

                if (data.cate == ItemCategoryType.ID.CATE_CARD)
                {
                    CardWork card = data as CardWork;
                    // A card material that shares the target's attribute counts 1.5 times,
                    // truncated by the int cast, so 15 exp becomes 22. Non-card materials keep
                    // their plain value.
                    if (target.attr == card.attr) cp = (int)(cp * 1.5f);
                }

                exp += cp;
                // Each material is recorded with Collect under PHANTOM_COMPOSE, after its exp has
                // been added to the running total.
                item.Collect(data.ToRecvParam() as ItemDataConverter, "PHANTOM_COMPOSE");
            }

            // The summed exp goes to CalcExp on the same CardWork object that Work.bag returned.
            // Only after that is the phantom exp entry added to the result.
            target.CalcExp(exp);

            item.Add(ItemDataConverter.getPhantomExpData(exp), "PHANTOM_COMPOSE");

            // 応答文字列作成
            var compose = item.GetResult();
            var res = new Dictionary<string, object>();
            res.Add("composeResult", compose);
            // In the offline reply, the bonus count is always 1 and the multiplier is always 1.0.
            res.Add("composeBonusNum", 1);
            res.Add("composeBonusMag",1.0f);
            
            return new PhantomComposeReceiver(res);
        }

    }

}
