/*
 * Builds and drives a row of deck card slots. On the first Update it clones a card template found
 * under the scene object "ResourceGameObject" into each slot child "L_PH_deckcard_0" up to
 * CARD_MAX - 1 and adds a UICommonDeckCard to each. When drag-and-drop is requested it also adds
 * holder, root, container and item components, and a reorder swaps the two cards in the DeckWork.
 * SetDeck hands deck entries to the card components by index. isUseDD_ is read only while
 * building, so Init must run before the first Update for the drag-drop choice to take effect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex
{
    public class UICommonDeck : UIBase
    {
        DeckWork dw_ = null;
        List<UICommonDeckCard> listCard_ = new List<UICommonDeckCard>();

        bool isUseDD_ = false;
        bool isEnableBtn_ = false;

        public void Init(DeckWork _dw, bool _isUseDragDrop)
        {
            dw_ = _dw;
            isUseDD_ = _isUseDragDrop;
            SetDeck();
        }
        public void SetDeck()
        {
            SetDeck(dw_);
        }
        public void SetDeck(DeckWork _dw)
        {
            // Before CreateUI the list is empty and this returns; CreateUI calls SetDeck at its
            // end, so a deck given earlier is applied then.
            if(null == _dw || 0 >= listCard_.Count)
            {
                return;
            }
            for(int i = 0;i<_dw.listCard.Count;++i)
            {
                // Deck entry i goes to the i-th created card component.
                listCard_[i].Init(this, _dw, i);
            }
        }
        /// <summary>
        /// Gives every card the same mode, so the whole row shows the same stat.
        /// </summary>
        public void ChgStatus(UICommonDeckCard.STATUS_MODE _mode)
        {
            foreach (UICommonDeckCard card in listCard_)
            {
                card.mode = _mode;
            }
        }

        public bool isEnableBtn
        {
            get
            {
                return isEnableBtn_;
            }
            set
            {
                // Forwarded to every existing card, and stored so CreateUI can reapply it to cards
                // built later.
                foreach (UICommonDeckCard card in listCard_)
                {
                    card.isEnableBtn = value;
                }
                isEnableBtn_ = value;
            }
        }

        protected override void Start()
        {
            // Step 1 defers building to the first Update; step 3 marks the row as built.
            step_.step = 1;
        }
        protected override void Update()
        {
            if(step_.IsStep(1))
            {
                CreateUI();
                step_.step = 3;
            }
        }

        void CreateUI()
        {
            // The template is looked up by name in the scene each time the row is built.
            GameObject goResCard = GameObject.Find("ResourceGameObject").transform.SafeFindChildren("UICommonDeckCard").SafeGetGameObject();

            UIDragDropPj holder = isUseDD_ ? gameObject.AddComponent<UIDragDropPj>() : null;
            if (null != holder)
            {
                holder.Init();
                holder.changeDistance = 200.0f;
                holder.changeSE = SoundID.ID.SE_CHANGE_CARD_INDEX;
                holder.AddChangeEvent(new SolviVik.EventBase("CHANGE_CARD", OnChangeCB));
            }
            listCard_.Clear();
            for(int i = 0; i<DeckWork.CARD_MAX;++i)
            {
                // A slot without a matching child is skipped, so later cards shift down in
                // listCard_ and the list can hold fewer than CARD_MAX entries.
                GameObject go = transform.SafeFindChildren("L_PH_deckcard_" + i).SafeGetGameObject();
                if(null != go)
                {
                    UIDragDropRootPj root = isUseDD_ ? go.AddComponent<UIDragDropRootPj>() : null;
                    UIDragDropContainerPj container = isUseDD_ ? go.AddComponent<UIDragDropContainerPj>() : null;
                    GameObject goCard = SolviVik.GameObjectUtil.SafeInstantiate(goResCard);
                    if (null != goCard)
                    {
                        // The clone is activated explicitly whatever the template's own active
                        // state.
                        goCard.SetActive(true);
                        UICommonDeckCard card = goCard.AddComponent<UICommonDeckCard>();
                        go.transform.SafeAddChild(goCard);
                        listCard_.Add(card);
                        // Drag-drop wiring is added only when the holder and both slot components
                        // were created.
                        if (isUseDD_ && null != holder && null != root && null != container)
                        {
                            UIDragDropItemPj item = goCard.AddComponent<UIDragDropItemPj>();
                            root.Init(holder);
                            container.Init(holder);
                            item.Init(holder, -16, 96, 170, false);
                            item.isEnableScale = true;
                            holder.AddDragDrop(root, container, item);
                        }
                    }
                }
            }

            isEnableBtn = isEnableBtn_;
            SetDeck();
        }

        void OnChangeCB(SolviVik.EventBase _e)
        {
            // Reads the start and end slot indices from the event parameters and swaps those
            // entries in the deck data.
            int idxStart = (int)SolviVik.ImpOperator.Cast(_e.param[UIDragDropPj.EVENT_CB_KEY_IDX_START]);
            int idxEnd = (int)SolviVik.ImpOperator.Cast(_e.param[UIDragDropPj.EVENT_CB_KEY_IDX_END]);
            dw_.Swap(idxStart, idxEnd);
        }

        public List<UICommonDeckCard> listCard
        {
            get { return listCard_; }
        }

        public override bool isComplete
        {
            get
            {
                // Not complete until the row is built and every card reports complete; an empty
                // list after building counts as complete.
                if (!step_.IsStep(3))
                {
                    return false;
                }
                foreach (UICommonDeckCard card in listCard_)
                {
                    if (!card.isComplete)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
