/*
 * Swaps two battle cards when a drag is released. A drop is accepted only when the base check
 * passes and the target slot's item is enabled. The two items are then exchanged between their
 * containers and list slots, both are moved to their new places, and listeners are notified with
 * the indices and objects.
 */
using UnityEngine;
using SolviVik;


namespace Sollanex
{
    public class UIDragDropPj_BattleCard : UIDragDropPj
    {
        //---------------------------------------------------------------------
        public override bool OnDragDropReleaseCB(UIDragDropItemPj _item, GameObject _goRelease, int _nguiTouchID, UIDragDropItemPj _CloneItem = null)
        {
            int idx  = -1;
            int idxD = -1;

            // The check fills idx (source) and idxD (destination). On false, nothing is moved and
            // the method returns false.
            if (CheckDragDropRelease(ref idx, ref idxD, _item, _goRelease, _nguiTouchID, _CloneItem))
            {
                Drop();

                // Each item is parented under the other's container, then the list slots are
                // swapped so that listItem_[i] still matches listCon_[i].
                listItem_[idxD].transform.parent = listCon_[idx].transform;
                listItem_[idx].transform.parent  = listCon_[idxD].transform;

                UIDragDropItemPj tempItem = listItem_[idxD];
                listItem_[idxD]       = listItem_[idx];
                listItem_[idx]        = tempItem;

                UIDragDropItemPj_BattleCard itemD =
                    (listItem_[idxD] as UIDragDropItemPj_BattleCard);
                UIDragDropItemPj_BattleCard item =
                    (listItem_[idx] as UIDragDropItemPj_BattleCard);
                itemD.NormalizePos();
                item.NormalizePos();

                itemD.MoveCard(item.transform.position);
                item.MoveCard(itemD.transform.position);

                NGUITools.MarkParentAsChanged(listItem_[idxD].gameObject);
                NGUITools.MarkParentAsChanged(listItem_[idx].gameObject);
                
                foreach (EventBase eb in listEvent_)
                {
                    eb.SetParam(EVENT_CB_KEY_IDX_START, idx);
                    eb.SetParam(EVENT_CB_KEY_IDX_END, idxD);
                    // The objects are read after the swap, so GAMEOBJ_START is the item now
                    // sitting at idx, which came from idxD.
                    eb.SetParam(EVENT_CB_KEY_GAMEOBJ_START, listItem_[idx].gameObject);
                    eb.SetParam(EVENT_CB_KEY_GAMEOBJ_END, listItem_[idxD].gameObject);
                    eb.SetParam(EVENT_CB_KEY_DRAG_ITEM_CLONE, _CloneItem);
                }

                EventManager.Exec(listEvent_, this);
                return true;
            }
            return false;
        }
        //---------------------------------------------------------------------
        public override bool CheckDragDropRelease(ref int _idx, ref int _idxD, UIDragDropItemPj _item, GameObject _goRelease, int _nguiTouchID, UIDragDropItemPj _CloneItem = null)
        {
            // A drop onto a slot whose item component is disabled is refused, even when the base
            // check passes.
            if (base.CheckDragDropRelease(ref _idx, ref _idxD, _item, _goRelease, _nguiTouchID, _CloneItem))
                if(listItem_[_idxD].enabled)
                    return true;
            return false;
        }
    }
}
