/*
 * Plays a card level-up effect: a fixed prefab animation sequence with the card's sprite mounted
 * inside it, plus a looping success effect, until a full-screen click flags both for removal. Call
 * InitCardLvup before the update loop so the card sprite exists. The effect's own updates then
 * wait for the prefab to load and for the sprite to finish creating, build the UI, and step
 * through the animations.
 */
using UnityEngine;

namespace Sollanex
{
	public class EffectUA_CardLvup : EffectUA
	{
		public static readonly string FX_CARD_LVUP_FILE = "Prefab/ui/card_edit/PH_card_levelup_demo.prefab";
		public static readonly string FX_CARD_LVUP_1_FILE = "Prefab/ui/card_edit/PH_card_levelup_demo_1.prefab";
		public static readonly string ANIM_NAME_1 = "PH_card_levelup_demo_00_00";
		public static readonly string ANIM_NAME_2 = "PH_card_levelup_demo_00";
		public static readonly string ANIM_NAME_3 = "PH_card_levelup_demo_01_00";
		public static readonly string ANIM_NAME_4 = "PH_card_levelup_demo_01";
		public static readonly string ANIM_NAME_4A = "PH_card_levelup_demo_1_00";

		private GameObject goCardSp_ = null;
		private CardSpriteM cardSp_ = null;
		private CardWork cw_ = null;
		private UIWidget uiWidget_ = null;
		private BoxCollider boxCol_ = null;
		private int numMaterial_ = 0;
		private int lvupType_ = 0;
		private int fxPlayStep_ = 0;
		private EffectUA fxSuccess_ = null;

		//	初期化
		public override void Init(GameObject _goRoot, Transform _transParent, string _url, string _clipName, bool _isLoop, bool _isAutoPlay)
		{
			// The caller's asset, clip, loop and auto-play arguments are all overridden, so every
			// instance loads the same level-up prefab, starts on the first clip and waits for
			// UpdatePlay to drive playback.
			_url = FX_CARD_LVUP_FILE;
			_clipName = ANIM_NAME_1;
			_isLoop = false;
			_isAutoPlay = false;
			base.Init(_goRoot, _transParent, _url, _clipName, _isLoop, _isAutoPlay);

			isAutoDestroy = false;
			isDepthInc = false;
			// The success effect is created here but kept from auto-playing; UpdatePlay starts it
			// only at the last step.
			fxSuccess_ = EffectManager.CreateEffect<EffectUA>(_goRoot.transform, _transParent, FX_CARD_LVUP_1_FILE, ANIM_NAME_4A, true);
			fxSuccess_.isAutoPlay = false;
		}
		//	カード成長初期化
		public void InitCardLvup(CardWork _cw, int _numMaterial, int _lvupType)
		{
			// The sprite is built with no parent and is moved under the prefab's card node later,
			// in CreateUI.
			cardSp_ = CardSpriteM.Create(null, _cw);
			goCardSp_ = cardSp_.gameObject;
			cw_ = _cw;
			numMaterial_ = _numMaterial;
			lvupType_ = _lvupType;
		}
		//	更新初期化
		protected override void UpdateInit()
		{
			// base.UpdateInit is skipped once loading is done, so after that only the
			// card-specific initialisation runs each update.
			if (!isLoaded)
			{
				base.UpdateInit();
			}

			//	ロードが完了したら
			if (isLoaded)
			{
				UpdateInitCardLvup();
			}
		}
		//	更新初期化
		void UpdateInitCardLvup()
		{
			//	スプライトの更新待ち
			if (null == cardSp_ || !cardSp_.isCreated)
			{
				// Step 1 is held while the sprite is missing or not yet created, so this runs
				// again on later updates until it is ready.
				if (!step_.IsStep(1))
				{
					step_.step = 1;
				}
			}
			else
			{
				CreateUI();
				//	更新へ
				step_.step = 2;
			}
		}
		//	更新再生
		protected override void UpdatePlay()
		{
			//	最初の再生
			if (fxPlayStep_ == 0 && !isPlaying)
			{
				Play(ANIM_NAME_1);
				//	次のステップへ
				fxPlayStep_ ++;
			}
			//	２つめの再生
			if (fxPlayStep_ == 1)
			{
				// Each pass plays the material clip once per material, with one sound each. For
				// example, with 2 materials the clips run 1, 2, 2, 3, 4. With 0 materials this
				// step advances at once in the same call.
				if (0 < numMaterial_)
				{
					if (!isPlaying)
					{
						Play(ANIM_NAME_2);
						// 合成する１枚ごとに効果音出す、素材を重ねるボイス
						GameSound.PlaySE(SoundID.ID.SE_CARD_SET_MATERIAL_01);
						//	カウントダウン
						numMaterial_ --;
					}
				}
				else
				{
					//	次のステップへ
					fxPlayStep_ ++;
				}
			}
			if (fxPlayStep_ == 2 && !isPlaying)
			{
				Play(ANIM_NAME_3);
				//	次のステップへ
				fxPlayStep_ ++;
			}
			if (fxPlayStep_ == 3 && !isPlaying)
			{
				Play(ANIM_NAME_4);
				// The success effect starts together with the final clip of this effect.
				fxSuccess_.Play(ANIM_NAME_4A);
				//	次のステップへ
				fxPlayStep_ ++;
			}
			base.UpdatePlay();
		}
		//	UI制作
		void CreateUI()
		{
			//	カード
			GameObject goCard = goFx_.transform.SafeFindChildren("L_card").SafeGetGameObject();
			// The card sprite created in InitCardLvup is parented under the prefab's "L_card"
			// node.
			goCard.transform.SafeAddChild(goCardSp_);
			//	文字
			GameObject goTextGood = goFx_.transform.SafeFindChildren("text_good").SafeGetGameObject();
			GameObject goTextFine = goFx_.transform.SafeFindChildren("text_fine").SafeGetGameObject();
			GameObject goTextExcellent = goFx_.transform.SafeFindChildren("text_excellent").SafeGetGameObject();
			// Only one caption is shown, for level-up type 2, 3 or 4; any other value hides all
			// three.
			goTextGood.SetActive(2 == lvupType_);
			goTextFine.SetActive(3 == lvupType_);
			goTextExcellent.SetActive(4 == lvupType_);
			//	コリジョンとか
			boxCol_ = gameObject.SafeAddComponent<BoxCollider>();
			boxCol_.isTrigger = true;
			// The widget is sized to the full screen and resizes the trigger collider to match, so
			// a click anywhere on the screen reaches OnClick.
			uiWidget_ = gameObject.AddComponent<UIWidget>();
			uiWidget_.width = GameConfig.SCREEN_WIDTH_MAX;
			uiWidget_.height = GameConfig.SCREEN_HEIGHT;
			uiWidget_.autoResizeBoxCollider = true;
			uiWidget_.ResizeCollider();
		}
		//	クリック
		void OnClick()
		{
			if (null != fxSuccess_)
			{
				// Both this effect and the success effect are flagged, so neither outlives the
				// other.
				fxSuccess_.isDestroy = true;
			}
			isDestroy = true;
		}
	}
}
