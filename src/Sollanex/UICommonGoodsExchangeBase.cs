/*
 * Base widget for one exchange entry, showing the item received (Dst) and the first material paid
 * (Src) as card sprites with names, owned counts and an exchange button. Assigning paramExchange
 * raises two flags: isDirty_ makes Update refresh the texts through UpdateGoods and its three
 * virtual helpers, and isDirtyCard_ makes it rebuild both card sprites, in that order. Subclasses
 * can override the helpers or UpdateGoods itself. Awake finds the widgets, hides the four
 * "energy_plus" children and runs UpdateGoods once; with no exchange data at that point, every
 * string is cleared.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UICommonGoodsExchangeBase : UIBase
	{
		//	EXPORT
		protected UIBtnBase uiBtn_;
		public UIBtnBase uiBtn{ get{ return uiBtn_; } }
		protected string strBtn_ = string.Empty;
		public string strBtn{ set{ strBtn_ = value; isDirty_ = true; } }
		protected bool isEnableBtn_;
		public bool isEnableBtn{ get{ return isEnableBtn_; } set{ isEnableBtn_ = value; isDirty_ = true; } }
		protected GameObject goLCardDst_;
		protected CardSprite cardSpDst_;
		protected UILabel labelDstName_;
		protected UILabel labelDstNum_;
		protected UILabel labelDstText_;
		protected string strDstName_ =  string.Empty;
		protected string strDstNum_ = string.Empty;
		protected string strDstText_ = string.Empty;
		protected GameObject goLCardText_;
		/// <summary>
		/// These four children are only looked up and hidden in CreateUI; nothing in this class
		/// shows them again.
		/// </summary>
		protected GameObject goCardText1_; //EXPORT

		protected GameObject goCardText3_; //EXPORT
		protected GameObject goCardText30_; //EXPORT
		protected GameObject goCardTextFull_; //EXPORT

		protected GameObject goLCardSrc_;
		protected CardSprite cardSpSrc_;
		protected UILabel labelSrcName_;
		protected UILabel labelSrcNum_;
		protected string strSrcName_ = string.Empty;
		protected string strSrcNum_ = string.Empty;
		protected ExchangeParamData paramExchange_;
		/// <summary>
		/// Marks both texts and cards for refresh; the public isDirty setter can request a
		/// text-only refresh without rebuilding cards.
		/// </summary>
		public ExchangeParamData paramExchange{ set{ paramExchange_ = value; isDirty_ = true;
				isDirtyCard_ = true;} }
		//	UPDATE
		protected bool isDirty_;
		public bool isDirty{ get{ return isDirty_; } set{ isDirty_ = value; } }
		protected bool isDirtyCard_;

		protected override void Awake()
		{
			CreateUI();
		}

		protected override void Update()
		{
			//	UI
			if(isDirty_){
				UpdateGoods();
			}
			if(isDirtyCard_){
				UpdateGoodsCard();
			}
		}

		//	制御：ショップ情報
		protected virtual void UpdateGoods()
		{
			//	交換アイテム取得
			if(paramExchange_ != null && !paramExchange_.IsNull()){
				// With usable data, the helpers below fill the Dst, Src and button strings.
				strDstText_ = paramExchange_.text;

				//	下ラベル更新
				UpdateGoods_DstLabel();
				//	上ラベル更新
				UpdateGoods_SrcLabel();
				//	ボタンラベル更新
				UpdateGoods_BtnLabel();

			}else{
				// Without data, every string is blanked, so all labels and the button text show
				// empty.
				strDstText_ =  string.Empty;
				strDstName_ =  string.Empty;
				strDstNum_ = string.Empty;
				strSrcName_ = string.Empty;
				strSrcNum_ = string.Empty;
				strBtn_ = string.Empty;
			}

			//	更新
			if(null != uiBtn_){
				// The button's enable state follows isEnableBtn_ whether or not data exists.
				uiBtn_.SetText(strBtn_);
				uiBtn_.isEnableBtn = isEnableBtn_;
			}
			SetLabel(labelDstName_, strDstName_);
			SetLabel(labelDstNum_, strDstNum_);
			SetLabel(labelSrcName_, strSrcName_);
			SetLabel(labelSrcNum_, strSrcNum_);
			SetLabel(labelDstText_, strDstText_);
			isDirty_ = false;
		}

		//	下部情報
		protected virtual void UpdateGoods_DstLabel()
		{
			ItemData data = paramExchange_.goods;
			// Items that go to the bag show only the owned count; other items also show "/limit".
			bool isAddBag = ItemManager.IsAddBagItem(data.cate);
			//	交換内容
			strDstName_ = paramExchange_.name;

			//	所有数
			strDstNum_ = MsgManager.GetText("MSG_ID_SYS_SHOP_NUM_OWN", MsgType.ID.MSG_TYPE_SYSTEM)
				+ ItemManager.GetNum(data.cate, data.idName);

			// For example, owning 5 with a limit of 10 gives the owned caption followed by "5/10",
			// colored red when ItemManager.IsCalcEx returns false for adding data.num.
			if(!isAddBag){
				strDstNum_ += "/" + ItemManager.GetLimitNum(data.cate, data.idName);
				// 限界数の場合、数値をRED
				if(!ItemManager.IsCalcEx(data.cate, data.idName, data.num)){
					strDstNum_ = MsgManager.AddColor(strDstNum_, SysColor.TYPE.RED);
				}
			}
		}
		//	上部情報
		protected virtual void UpdateGoods_SrcLabel()
		{
			//	1件目データ取得
			ItemData data = paramExchange_.listMate[0];
			//	素材
			strSrcName_ = ItemManager.GetCardName(data.cate, data.idName) +" ×" + data.num.ToString();
			//	所有数
			strSrcNum_ = MsgManager.GetText("MSG_ID_SYS_SHOP_NUM_OWN", MsgType.ID.MSG_TYPE_SYSTEM) + ItemManager.GetNum(data.cate, data.idName);
			// 限界数の場合、RED表示
			if(!ItemManager.IsCalcEx(data.cate, data.idName, -data.num)){
				// Only listMate[0] is read, so listMate needs at least one entry. The name reads
				// like the card name followed by " ×3" for three units. The check passes
				// -data.num, asking about removing the material, and a false result turns the
				// owned count red.
				strSrcNum_ = MsgManager.AddColor(strSrcNum_, SysColor.TYPE.RED);
			}
		}
		//	ボタン
		protected virtual void UpdateGoods_BtnLabel()
		{
			strBtn_ = MsgManager.GetText("MSG_ID_SYS_BUTTON_EXCHANGE", MsgType.ID.MSG_TYPE_SYSTEM);
		}

		//	表示切り替え
		protected void SetLabel(UILabel _label, string _str)
		{
			if(!_label){
				return;
			}

			_label.text = _str;
		}




		//	制御：Card情報
		protected void UpdateGoodsCard()
		{
			// Returning early leaves isDirtyCard_ set, so the rebuild is retried each frame until
			// data exists and both card anchors were found.
			if(paramExchange_ == null){return;}

			if(null == goLCardDst_){
				return;
			}
			if(null == goLCardSrc_){
				return;
			}

			//	Card作成
			CreateCardSpriteDst();
			CreateCardSpriteSrc();

			isDirtyCard_ = false;
		}

		//	Card作成（付与される）
		protected void CreateCardSpriteDst()
		{
			if (null != cardSpDst_) {
				// The old sprite is destroyed before a new one is created, so each anchor holds a
				// single card.
				GameObjectUtil.SafeDestroy(cardSpDst_.gameObject);
				cardSpDst_ =null;
			}

			ItemData data = paramExchange_.goods;

			cardSpDst_ = CardSprite.Create(goLCardDst_, data);
		}

		//	Card作成（交換素材）
		protected void CreateCardSpriteSrc()
		{
			if (null != cardSpSrc_) {
				GameObjectUtil.SafeDestroy(cardSpSrc_.gameObject);
				cardSpSrc_ =null;
			}

			//	1件目データ取得
			ItemData data = paramExchange_.listMate[0];
			// As in UpdateGoods_SrcLabel, only the first material gets a card.
			cardSpSrc_ = CardSprite.Create(goLCardSrc_, data);
		}

		//	UI作成
		protected void CreateUI()
		{

			//------------------
			uiBtn_ = transform.SafeFindChildren("PH_btn_common").SafeFindChildren("btn_common").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
			// The button's label is searched under "PH_btn_common" and bound so that SetText in
			// UpdateGoods writes to it.
			UILabel label = transform.SafeFindChildren("PH_btn_common").SafeGetComponentInChildren<UILabel>("Label_btn_common");
			if(null != uiBtn_ && null != label){
				uiBtn_.SetLabel(label);
			}

			//------------------
			goLCardDst_ = transform.SafeFindChildren("L_card").SafeGetGameObject();
			labelDstName_ = transform.SafeGetComponentInChildren<UILabel>("label_name");
			labelDstNum_ = transform.SafeGetComponentInChildren<UILabel>("label_num");
			labelDstText_ = transform.SafeGetComponentInChildren<UILabel>("label_text");

			//  EPの表示
			goLCardText_ = transform.SafeFindChildren("energy_plus").SafeGetGameObject();
			if(null != goLCardText_){
				// All four are hidden at creation whether or not the others were found.
				goCardText1_= goLCardText_.transform.SafeFindChildren("1").SafeGetGameObject();
				goCardText3_= goLCardText_.transform.SafeFindChildren("3").SafeGetGameObject();
				goCardText30_= goLCardText_.transform.SafeFindChildren("30").SafeGetGameObject();
				goCardTextFull_= goLCardText_.transform.SafeFindChildren("full").SafeGetGameObject();
				if(null != goCardText1_){ goCardText1_.SetActive(false); }
				if(null != goCardText3_){ goCardText3_.SetActive(false); }
				if(null != goCardText30_){ goCardText30_.SetActive(false); }
				if(null != goCardTextFull_){ goCardTextFull_.SetActive(false); }
			}
			//------------------
			goLCardSrc_ = transform.SafeFindChildren("L_card_mat").SafeGetGameObject();
			labelSrcName_ = transform.SafeGetComponentInChildren<UILabel>("label_mat_name");
			labelSrcNum_ = transform.SafeGetComponentInChildren<UILabel>("label_mat_num");

			//	物品更新
			UpdateGoods();
		}
	}
}
