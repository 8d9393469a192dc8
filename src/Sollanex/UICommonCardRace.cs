/*
 * Shows an icon for a card category by instantiating the prefab listed for it in URL_TBL as a
 * child. Init records the category and re-enables the component; Update loads the prefab if
 * needed, builds it and disables itself. A category with a null or empty path ends creation with
 * no icon.
 */
namespace Sollanex{
using UnityEngine;
using SolviVik;


public class UICommonCardRace : UIBase {

	// -----------------------------------------
	// field

	private CardCategoryType.ID	cardRace_ = CardCategoryType.ID.CATE_NULL;

	private GameObject goCardRace_;

	#region for CARD_RACE
	static private readonly string[] URL_TBL = new string[(int)CardCategoryType.ID.CATE_MAX];
	#endregion

	// -----------------------------------------
	// method

	//----------------------
	// public

	public void Init(CardCategoryType.ID _cardCate) {
		// Skips rebuilding when the same category is already shown.
		if (true == this.isCreated && _cardCate.Equals (this.cardRace_)) {
			return;
		}

		this.cardRace_ = _cardCate;
		this.isCreated_ = false;
		this.enabled = true;
		// Drops the old icon now; Update creates the new one.
		DestroyUI ();
	}

	private string cardRaceURL {get{return URL_TBL[(int)this.cardRace_];}}

	//----------------------
	// privete

	protected override void Update() {
		if(this.isCreated){return;}

		if (!string.IsNullOrEmpty(cardRaceURL)) {
			if(!SolviVik.ResourceManager.IsExist(cardRaceURL)){
				if(!SolviVik.ResourceManager.IsLoading(cardRaceURL)){
					SolviVik.ResourceManager.Load(cardRaceURL);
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
		this.goCardRace_ = SolviVik.GameObjectUtil.SafeInstantiate (SolviVik.ResourceManager.GetRes<UnityEngine.Object> (this.cardRaceURL));
		this.transform.SafeAddChild (this.goCardRace_);

	}

	private void DestroyUI() {
		if (null == this.goCardRace_) {return;}
		SolviVik.GameObjectUtil.SafeDestroy(this.goCardRace_);
	}

} // class

} // namespace
