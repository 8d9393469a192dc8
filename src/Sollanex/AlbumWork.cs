/*
 * Tracks a collection state per id string in a dictionary that maps the id to a count. An absent
 * id means not found, a stored 0 means discovered, and any count above 0 means obtained. Each
 * SetState overload drops null or empty input and then passes an id and a count to SetState_,
 * which only adds entries or raises counts. GetState turns the stored count back into a STATE
 * value.
 */
#define NOUSE_ENUMFLAGS
#define WARNING_ENUMFLAGS
#define NOTES_ENUMFLAGS
using System;
using System.Collections.Generic;
using System.Text; // StringBuilder

using UnityEngine;

///*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/
namespace Sollanex {

    /**
     * @brief アルバムワーク
     */

    [System.Serializable]
    public class AlbumWork {

        /// <summary>
        /// STATE is never stored; GetState works it out from whether the id is present and from its
        /// count.
        /// </summary>
        public enum STATE { NONE = 0, DISCOVERY, OBTAINING }

        ///////////////////////////////////////////////////////////////
		// Member /////////////////////////////////////////////////////
        private Dictionary<string, long> dicAlbum_;

        ///////////////////////////////////////////////////////////////
		// Method /////////////////////////////////////////////////////
        public AlbumWork() {

            dicAlbum_    = new Dictionary<string, long>();

            Init();
        }

        public void Init() {
            dicAlbum_.Clear();
        }
        public void Destroy() {
        }

        public STATE GetState(string _id) {
            if (dicAlbum_.ContainsKey(_id)) {
                // For example, "A" stored as 0 gives DISCOVERY, "A" stored as 3 gives OBTAINING,
                // and an id that was never set gives NONE.
                return (0L < dicAlbum_[_id]) ? STATE.OBTAINING : STATE.DISCOVERY;
            }

            return STATE.NONE;
        }
        public bool IsState(string _id, STATE _state) {
            return (GetState(_id).Equals(_state));
        }

        public void SetState(CardWork_Base _cwb, STATE _state) {
            SetState(_cwb, 1L, _state);
        }
        public void SetState(CardWork_Base _cwb, long _num, STATE _state) {
            if (null == _cwb || _cwb.IsNull()) { return; }
            SetState_(_cwb.id, _num, _state);
        }
        public void SetState(ItemData _item, STATE _state) {
            if (null == _item || _item.IsNull()) { return; }
            SetState_(_item.idName, _item.num, _state);
        }
        public void SetState(string _id, STATE _state) {
            SetState(_id, 1L, _state);
        }
        public void SetState(string _id, long _num, STATE _state) {
            if (string.IsNullOrEmpty(_id)) { return; }
            SetState_(_id, _num, _state);
        }
        private void SetState_(string _id, long _num, STATE _state) {
            // Negative counts are ignored. A count of 0 with OBTAINING on a new id stores 0, which
            // reads back as DISCOVERY.
            if (0L > _num) { return; }
            // NONE changes nothing, so an id can never be returned to the not-found state.
            if (_state.Equals(STATE.NONE)) {
                if (dicAlbum_.ContainsKey(_id)) {
                    // 非発見にする事は無い
                }
            } else {
                long have = 0L;
                if (dicAlbum_.ContainsKey(_id)) {
                    have = dicAlbum_[_id];
                }
                if (_state.Equals(STATE.OBTAINING)) {
                    // This is a saturating add, checked before adding so it cannot overflow. With
                    // have = long.MaxValue - 2 and _num = 5, have becomes long.MaxValue.
                    if (long.MaxValue - _num < have) {
                        have = long.MaxValue;
                    } else {
                        have += _num;
                    }
                }
                // For DISCOVERY this writes back the existing count unchanged, or 0 for a new id,
                // so discovering an id that is already obtained keeps it obtained.
                dicAlbum_[_id] = have;	// あるかないか分からないので上書き
            }
        }

        /////////////////////////////////////////////////////////
        // Property. ////////////////////////////////////////////

        public Dictionary<string, long> dicAlbum {
            get { return dicAlbum_; }
        }
    }
}
