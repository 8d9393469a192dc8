/*
 * Shows up to four text lines (top, two centre, bottom) on a prefab loaded at run time and scaled
 * on this object. Init stores the texts and scale. Before creation, Init also clears the created
 * flag, re-enables the component and drops any old prefab copy. Update then polls the resource
 * manager each frame until the prefab is loaded, instantiates it and disables itself. Once
 * created, Init only rewrites the label texts.
 */
namespace Sollanex{
using System.Collections.Generic;
using UnityEngine;
using SolviVik;


public class UICommonCardInfoText : UIBase {

	// -----------------------------------------
	// field

	private readonly string infoTextURL = "Prefab/ui/common/deck/PH_common_Lv";
	private GameObject goLocator_;

	/// <summary>
	/// Four slots indexed by TOP, CENTER_1, CENTER_2 and BOTTOM; a slot stays null when its child
	/// label is not found, and SetText skips it.
	/// </summary>
	private List<UILabel> labelList = new List<UILabel>(){null,null,null,null,};
	private List<string> textList = new List<string>(){string.Empty, string.Empty ,string.Empty ,string.Empty ,};

	private float	scaleX_ = 1f;
	private float	scaleY_ = 1f;

	readonly int TOP = 0;
	readonly int CENTER_1 = 1;
	readonly int CENTER_2 = 2;
	readonly int BOTTOM = 3;

	// -----------------------------------------
	// method

	//----------------------
	// public

	public void Init(float _scaleX, float _scaleY, string _top, string _center1, string _center2, string _bottom) {
		this.textList[TOP] = _top;
		this.textList[CENTER_1] = _center1;
		this.textList[CENTER_2] = _center2;
		this.textList[BOTTOM] = _bottom;
		this.scaleX_ = _scaleX;
		this.scaleY_ = _scaleY;
		if (true == this.isCreated) {
			SetText ();
		} else {
			this.isCreated_ = false;
			this.enabled = true;
			DestroyUI ();
		}
	}

	/// <summary>
	/// The top line is the level text ItemManager builds for the card; the other lines default to
	/// empty.
	/// </summary>
	public void Init(float _scaleX, float _scaleY, CardWork_Base _card, string _center1="", string _center2="", string _bottom="") {
		string	_topTxt = ItemManager.GetPhantomLvText (_card);
		this.Init (_scaleX,_scaleY, _topTxt, _center1,_center2,_bottom);
	}

	private void SetText () {
		if (this.labelList [TOP] != null) {this.labelList [TOP].text = this.textList [TOP];}
		if (this.labelList [CENTER_1] != null) {this.labelList [CENTER_1].text = this.textList [CENTER_1];}
		if (this.labelList [CENTER_2] != null) {this.labelList [CENTER_2].text = this.textList [CENTER_2];}
		if (this.labelList [BOTTOM] != null) {this.labelList [BOTTOM].text = this.textList [BOTTOM];}
	}

	//----------------------
	// privete

	protected override void Update() {
		// Loading is polled: if the prefab is absent, this starts one load (none if already
		// loading) and returns, trying again next frame.
		if(this.isCreated){return;}
		
		if (!string.IsNullOrEmpty(infoTextURL)) {
			if(!SolviVik.ResourceManager.IsExist(infoTextURL)){
				if(!SolviVik.ResourceManager.IsLoading(infoTextURL)){
					SolviVik.ResourceManager.Load(infoTextURL);
				}
				return;
			}
			
			CreateUI ();
		}
		
		// Disabling the component stops Update calls until Init enables it again.
		this.isCreated_ = true;
		this.enabled = false;
	}

	private void CreateUI () {
		// Removes a previous instance first, so re-creation does not stack copies under this
		// object.
		DestroyUI ();
		this.goLocator_ = SolviVik.GameObjectUtil.SafeInstantiate (SolviVik.ResourceManager.GetRes<UnityEngine.Object> (this.infoTextURL));
		this.transform.SafeAddChild (this.goLocator_);

		goLocator_.transform.SetLocalScaleX (this.scaleX_);
		goLocator_.transform.SetLocalScaleY (this.scaleY_);

		Transform _add = this.goLocator_.transform.SafeFindChildren("label_deckedit_card_lv");
		if (_add != null) {
			this.labelList [TOP] = _add.GetComponent<UILabel> ();
		}

		_add = this.goLocator_.transform.SafeFindChildren("label_deckedit_card_1");
		if (_add != null) {
			this.labelList [CENTER_1] = _add.GetComponent<UILabel> ();
		}

		_add = this.goLocator_.transform.SafeFindChildren("label_deckedit_card_2");
		if (_add != null) {
			this.labelList [CENTER_2] = _add.GetComponent<UILabel> ();
		}

		_add = this.goLocator_.transform.SafeFindChildren("label_deckedit_card");
		if (_add != null) {
			this.labelList [BOTTOM] = _add.GetComponent<UILabel> ();
		}

		SetText ();
	}

	private void DestroyUI() {
		if (null == this.goLocator_) {return;}
		SolviVik.GameObjectUtil.SafeDestroy(this.goLocator_);
	}

} // class

} // namespace
