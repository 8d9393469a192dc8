/*
 * Sets up and runs an enemy slot. Init picks the slot's enemy UI card before the base Init, which
 * needs it. For occupied slots it builds the AI named by the enemy data's aiID and binds it to
 * this card. Clicking the card toggles it as the enemy target, and a dead card's UI object is
 * hidden.
 */
using SolviVik;
using UnityEngine;

namespace Sollanex
{
    public class BattleCardEnemy : BattleCardBase
    {
        public BattleCardEnemy()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_idx"></param>
        /// <param name="_field"></param>
        public override void Init( int _idx, BattleWorkFieldBase _field )
        {
            uiCard_ = CardBattle.GetUIEnemyCard( _idx );
            base.Init( _idx, _field );
            
            // Empty slots get no AI, so their ai_ stays null.
            if ( bwCard_.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL )
            {
                return;
            }

            uiCard_.UpdatePos();
            uiCard_.isAppeAnimEnable = true;

            // The aiID picks the behaviour, such as one of the flee or skill AIs, and Set binds
            // this card and runs that AI's Init.
            ai_ = EnemyManager.GetAIObject( (bwCard_ as BattleWorkCardEnemy).epd.aiID );
            ai_.Set( this );
        }
                
        /// <summary>
        /// 初期化
        /// </summary>
        protected override void UpdateInit()
        {
            base.UpdateInit();
        }

        /// <summary>
        /// ステップ：待つ
        /// </summary>
        protected override void UpdateStay()
        {
            base.UpdateStay();
        }

        // カードを押したときの処理
        protected override void onClickFunc(EventBase _e)
        {
            // While the no-target flag is set, clicks are ignored.
            if( Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_TARGET_ENEMY) == true ){

                return;
            }

            // With no target or a different one, this card becomes the target and the target sound
            // plays; clicking the current target clears it.
            if ( CardBattle.enemyMng.GetTargetCard() == null || uiCard_ != CardBattle.enemyMng.GetTargetCard().uiCard )
            {
                CardBattle.enemyMng.SetTargetCard( uiCard_ );

                GameSound.PlaySE( SoundID.ID.SE_ENEMY_CARD_TARGET );

            }
            else
            {
                CardBattle.enemyMng.SetTargetCard( null );
            }
        }

        /// <summary>
        /// やられた時のFX
        /// </summary>
        public override void DeadFx()
        {
            uiCard_.gameObject.SetActive( false );
        }

    } // class BattleCardEnemy

} // namespace Sollanex
