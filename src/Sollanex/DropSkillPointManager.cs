/*
 * Runs the falling skill-point drop effects. A singleton manager keeps a list of DropSkillPoint
 * objects under the scene object named layer_dropSkillPoint, updates them each frame and removes
 * those flagged for destruction. Each drop moves under constant downward acceleration and flags
 * itself once it falls below the lower screen bound or below the attack gauge. A drop can be
 * tested for box overlap against a world position and size, and the manager's Hit flags and stops
 * at the first drop that overlaps.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex{
	/// <summary>
	/// スキルポイントドロップ演出に関するマネージャ.
	/// </summary>
	public class DropSkillPointManager {
		private List<DropSkillPoint> list_ = null;
		private Transform root_ = null;
		
		private GameObject goDragCard_ = null;
		public static GameObject uiDragSp { get { return instance_.goDragCard_; } }

		/// <summary>
		/// プライベートコンストラクタ.
		/// </summary>
		private DropSkillPointManager() {
			list_ = new List<DropSkillPoint>();
			// GameObject.Find runs only here, so the layer object must already exist when Create
			// is first called.
			root_ = GameObject.Find("layer_dropSkillPoint").transform;
			instance_ = this;
		}
		
		private static DropSkillPointManager instance_ = null;

		/// <summary>
		/// 生成.
		/// </summary>
		public static DropSkillPointManager Create() {
			DropSkillPointManager self = instance;
			if (self == null) {
				self = new DropSkillPointManager();
			}
			return self;
		}
		
		/// <summary>
		/// 破棄.
		/// </summary>
		public static void Destroy() {
			DropSkillPointManager self = instance;
			if (self == null) {
				return;
			}
			self.Destroy_();
		}
		
		private void Destroy_() {
			foreach (var obj in list_) {
				obj.Destroy();
			}
			list_.Clear();
			list_ = null;
			// list_ is nulled and instance_ cleared, so the next Create builds a fresh manager.
			instance_ = null;
		}

		/// <summary>
		/// インスタンス.
		/// </summary>
		private static DropSkillPointManager instance {
			get { return instance_; }
		}
		
		/// <summary>
		/// 更新.
		/// </summary>
		public static void Update() {
			DropSkillPointManager self = instance;
			if (self == null) {
				return;
			}
			self.Update_();
		}

		private void Update_() {
			foreach (var obj in list_) {
				obj.Update();
			}

			// 削除フラグが経ってたら削除
			for(int i=(list_.Count - 1); i>=0; i--) {
				if (list_[i].isDestroy) {
					list_[i].Destroy();
					list_.RemoveAt(i);
				}
			}
		}

		// ドロップ演出クラスにコースの移動位置情報を渡して衝突判定を行う.
		public static bool Hit(Vector3 _global, float _width, float _height) {
			// Only the first overlapping drop is flagged per call; others that also overlap stay
			// for a later call.
			foreach (DropSkillPoint dropsp in instance_.list_) {
				if (dropsp.Hit(_global, _width, _height)) {
					dropsp.isDestroy = true;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// スキルポイントドロップを生成する.
		/// </summary>
		public static void CreateDropSkillPoint(Transform _parent) {
		}
	}

	/// <summary>
	/// スキルポイントドロップを管理するクラス.
	/// スキルポイントドロップ.
	/// </summary>
	public class DropSkillPoint {
		// スキルポイントドロップ のパス.
		public const string DROP_SKILLPOINT_URL = "Prefab/effect/battle/other/PH_effect_dropSkillPoint";
		
		/// <summary>
		/// GameObject管理.
		/// </summary>
		private GameObject go_ = null;
		
		/// <summary>
		/// If no sprite is found, w and h are 0 and the drop is treated as a point for overlap
		/// tests.
		/// </summary>
		private UISpritePj uiSp_ = null;
		
		/// <summary>
		/// ポイント加算用の親.
		/// </summary>
		private Transform parent_ = null;

		/// <summary>
		/// 落下移動.
		/// </summary>
		private Vector3 moveVec_ = new Vector3(0f, 400f, 0f);
		
		/// <summary>
		/// 削除フラグ.
		/// </summary>
		private bool isDestroy_ = false;
		public bool isDestroy {
			get { return isDestroy_; }
			set { isDestroy_ = value; }
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public DropSkillPoint(Transform _root, Transform _parent) {
			go_ = GameObject.Instantiate(
				ResourceManager.GetResData(DROP_SKILLPOINT_URL).res,
				Vector3.zero,
				Quaternion.identity) as GameObject;
			go_.transform.parent = _root;
			go_.transform.localPosition = Vector3.zero;
			go_.transform.localScale = Vector3.one;
			go_.transform.localRotation = Quaternion.identity;
			
			// 移動して発生させる.
			go_.transform.localPosition = go_.transform.InverseTransformPoint(_parent.position);
			
			parent_ = _parent;

			var tfmImg = go_.transform.SafeFindChildren("img");

			uiSp_ = tfmImg.GetComponentInChildren<UISpritePj>();
		}
		
		/// <summary>
		/// 更新.
		/// </summary>
		public void Update() {

			// The bound is half the screen height below the parent's origin; for example, with a
			// height of 1280, a local y below -640 flags the drop.
			if (go_.transform.localPosition.y < -GameConfig.SCREEN_HEIGHT / 2f) {
				isDestroy_ = true;
			}

			// 削除リクエストが出ていたら更新はしない
			if (isDestroy_) {
				return;
			}

			// Position moves with the old velocity before 800 per second squared of gravity lowers
			// it: starting at 400 up, the drop rises for 0.5 s and at 60 fps moves about 6.7 up on
			// its first frame.
			go_.transform.localPosition += moveVec_ * Time.deltaTime;
			moveVec_ = new Vector3(moveVec_.x, moveVec_.y - 800f * Time.deltaTime, moveVec_.z);
			
			// あたり判定.
			Hit();
		}

		// あたり判定
		private void Hit() {
			UIWidget widgetTarget = null;
			UIBattleCard_Base cardTarget = null;

			var listFieldCard = Work.battle.fieldPlayer.GetCardList(true, false);
			foreach (var cardWork in listFieldCard) {
				cardTarget = CardBattle.cardMng.GetCard(cardWork).uiCard;
				widgetTarget = cardTarget.transform.GetComponent<UIWidget>();

				// ゲージ
				if (go_.transform.position.y < CardBattle.uiBtl.gtAtkGauge.gameObject.transform.position.y) {
					// Compared in world space, a drop below the attack gauge is flagged; the check
					// sits inside the card loop, so with no listed cards nothing is checked.
					isDestroy_ = true;
					return;
				}
			}
		}
		
		/// <summary>
		/// 指定した位置と幅高さが衝突してるか判定する.
		/// </summary>
		public bool Hit(Vector3 _global, float _width, float _height) {
			// The query point is converted into the drop's parent space, the same space that x and
			// y use.
			var vecLocal = go_.transform.parent.transform.InverseTransformPoint(_global);
				
			// Strict comparisons mean boxes that only touch do not count; for example, a drop at x
			// 0 with w 40 spans -20 to 20, so a query at x 24 with width 10 (19 to 29) overlaps
			// and one at x 30 (25 to 35) does not.
			if (x - w / 2 < vecLocal.x + _width / 2 &&
				x + w / 2 > vecLocal.x - _width / 2 &&
				y - h / 2 < vecLocal.y + _height / 2 &&
				y + h / 2 > vecLocal.y - _height / 2) {
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// 破棄.
		/// </summary>
		public void Destroy() {
			GameObject.Destroy(go_);
			go_ = null;
		}

		// X座標.
		private float x { get { return go_.transform.localPosition.x; } }
		// Y座標.
		private float y { get { return go_.transform.localPosition.y; } }
		// 横幅.
		private float w { get { return uiSp_ != null ? uiSp_.width - 10f : 0f; } }
		// 高さ.
		private float h { get { return uiSp_ != null ? uiSp_.height - 10f : 0f; } }

	}
}
