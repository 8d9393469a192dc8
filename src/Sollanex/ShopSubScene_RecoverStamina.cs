/*
 * Shows the stamina recovery panel as a shop sub-scene. On the first Update that finds
 * panel50_Game it places a copy of "UIShop_MenuBase" there; on a later call it adds a
 * UIShopRecoverStamina controller and opens it. After Init has cleared the flags, an end request
 * asks the controller to close. Once it reports closed, Update hides the object and returns true,
 * so the manager can move on.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    //サブシーンクラス_スタミナ回復
    public class ShopSubScene_RecoverStamina : SubSceneBase
    {
        private GameObject goUI_;
        private UIShopRecoverStamina ui_;

        //！！初期化系処理（ここから）！！
        public override void Init()
        {
            // Resets the end flags, which Update reads to decide between opening and closing.
            isReqEnd_ = false;
            isEnd_ = false;
        }
        //！！初期化系処理（ここまで）！！
        //delete前処理
        public override void Destroy()
        {
            Object.Destroy(goUI_);
            goUI_ = null;
            ui_ = null;
        }

        //更新
        public override bool Update()
        {
            // Each call either builds the copy or works with the one already built, never both, so
            // opening takes at least two frames.
            if (goUI_ == null)
            {
                GameObject origine = PjTransformExtention.SafeGetGameObject(PjTransformExtention.SafeFindChildren(GameObject.Find("ResourceGameObject").transform, "UIShop_MenuBase"));
                GameObject panel50_Game = GameObject.Find("panel50_Game");
                if (panel50_Game != null)
                {
                    goUI_ = GameObjectUtil.SafeInstantiate(origine);
                    panel50_Game.transform.SafeAddChild(goUI_);
                }
            }
            else
            {
                if (ui_ == null)
                    ui_ = goUI_.AddComponent<UIShopRecoverStamina>();
                // Opening happens only while the object is inactive, so after the end request
                // hides it, it is not reopened.
                if (!isEnd && !goUI_.activeSelf)
                {
                    goUI_.SetActive(true);
                    ui_.Open();
                }
            }
            // The end sequence runs in the same frame as the open step, after it.
            if (isReqEnd_)
            {
                //Close処理がまだなら
                if ((null != ui_) && ui_.isOpened)
                {
                    ui_.Close();
                }
                //選択ウィンドウインスタンスの参照が残っていない、または選択ウィンドウの処理が完了したら前の選択ウィンドウを隠す
                if ((null == ui_) || ui_.isClosed)
                {
                    goUI_.SetActive(false);
                    isEnd_ = true;
                }
            }
            return isEnd_;
        }

        //コンストラクタ
        public ShopSubScene_RecoverStamina()
        {
        }
    }
}
