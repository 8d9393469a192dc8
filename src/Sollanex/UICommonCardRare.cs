/*
 * Shows a rarity badge by loading the prefab listed for the rarity in URL_TBL, instantiating it as
 * a child and starting its child animations. Init resets creation and re-enables the component;
 * Update does the load-and-build, then disables itself.
 */
namespace Sollanex{
using UnityEngine;
using SolviVik;


public class UICommonCardRare : UIBase {

	// -----------------------------------------
	// field

	private RarityType.ID	rare_ = RarityType.ID.RARE_NULL;

	private GameObject goRare_;

	#region for RARE
	/// <summary>
	/// Indexed by the rarity ID cast to int; null entries mean no badge is built, and IDs past the
	/// table's end would throw.
	/// </summary>
	static private readonly string[] URL_TBL = new string[]{
		/* 0 */null,
		/* 1 */null,
		/* 2 */"Prefab/ui/common/card/PH_card_R",
		/* 3 */"Prefab/ui/common/card/PH_card_SR",
		/* 4 */"Prefab/ui/common/card/PH_card_UR",
		/* 5 */"Prefab/ui/common/card/PH_card_L",
	};
	#endregion

	// -----------------------------------------
	// method

	//----------------------
	// public
	public void Init(CardWork_Base _cwb) {
		CardWork _cw = _cwb as CardWork;
		// Anything that is not a CardWork, including null, falls back to RARE_NULL.
		this.Init (_cw != null ? _cw.GetCardParam ().rare : RarityType.ID.RARE_NULL);
	}

	public void Init(RarityType.ID _rare) {
		// Unlike UICommonCardRace, there is no same-value shortcut: every call destroys and
		// rebuilds the badge.
		this.rare_ = _rare;
		this.isCreated_ = false;
		this.enabled = true;
		DestroyUI ();
	}

	protected override void Update() {
		if(this.isCreated){return;}
		
		if (!string.IsNullOrEmpty(cardRareURL)) {
			if(!SolviVik.ResourceManager.IsExist(cardRareURL)){
				if(!SolviVik.ResourceManager.IsLoading(cardRareURL)){
					SolviVik.ResourceManager.Load(cardRareURL);
				}
				return;
			}
			
			CreateUI ();
		}
		
		this.isCreated_ = true;
		this.enabled = false;
	}

	private void CreateUI () {
		DestroyUI ();
		this.goRare_ = SolviVik.GameObjectUtil.SafeInstantiate (SolviVik.ResourceManager.GetRes<UnityEngine.Object> (this.cardRareURL));
		
		SolviVik.AnimUtil.PlayAnimChildren (this.goRare_);
		this.transform.SafeAddChild (this.goRare_);
		isCreated_ = true;
	}

	private void DestroyUI() {
		SolviVik.GameObjectUtil.SafeDestroy(this.goRare_);
	}

	private string cardRareURL {get{return URL_TBL[(int)this.rare_];}}

} // class

} // namespace
