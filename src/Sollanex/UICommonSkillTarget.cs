/*
 * Instantiates a skill's target effect prefab under this object, loading it through
 * ResourceManager first. Init records which resource to show and destroys the old instance. Update
 * then polls each frame until the resource exists, creates the effect, marks the component created
 * and disables itself.
 */
using UnityEngine;

namespace Sollanex
{
	/// <summary>
	/// スキル対象エフェクト表示用UI
	/// </summary>
	public class UICommonSkillTarget : UIBase
	{
		private string sklTgtUIURL_ = null; // スキル演出エフェクト用
		private GameObject goSklFxArea_ = null; // スキル演出エフェクト表示先

		public void Init(CardSkillParamData _sp)
		{
			if(null == _sp || _sp.IsNull())
			{
				sklTgtUIURL_ = null;
				DestroyUI();
				return;
			}

			// The same resource is already shown, so the instance is kept.
			if(isCreated && string.Equals(sklTgtUIURL_, _sp.targetUI))
			{
				return;
			}
			
			sklTgtUIURL_ = _sp.targetUI;

			isCreated_ = false;
			// Re-enabled so Update runs the load again.
			this.enabled = true;

			DestroyUI();
		}

		private string sklTgtUIURL { get { return sklTgtUIURL_;} }
		
		protected override void Update()
		{
			if(isCreated) return;

			if(!string.IsNullOrEmpty(sklTgtUIURL))
			{
				// Starts the load once, then returns each frame until the resource exists.
				if(!SolviVik.ResourceManager.IsExist(sklTgtUIURL))
				{
					if(!SolviVik.ResourceManager.IsLoading(sklTgtUIURL))
					{
						SolviVik.ResourceManager.Load(sklTgtUIURL);
					}

					return;
				}

				CreateUI();
			}

			// An empty path also ends here, marked created with no effect shown.
			isCreated_ = true;
			this.enabled = false;
		}

		private void CreateUI()
		{
			DestroyUI();

			goSklFxArea_ = SolviVik.GameObjectUtil.SafeInstantiate(SolviVik.ResourceManager.GetRes<UnityEngine.Object>(sklTgtUIURL));
			this.transform.SafeAddChild(goSklFxArea_);
		}
		private void DestroyUI()
		{
			SolviVik.GameObjectUtil.SafeDestroy(goSklFxArea_);
		}
	}
}
