using System.Collections.Generic;
using MiniJSON;

namespace SolviVik
{
	/// <summary>
	/// ログ詳細基底: the LOG request's "detail", a JSON text of one object whose keys are the
	/// detail's fields (see the subclasses).
	/// </summary>
	public abstract class BaseLogDetailStructure
	{
		protected abstract Dictionary<string, object> GetDic();

		public string GetJSON()
		{
			return Json.Serialize(GetDic());
		}
	}

	/// <summary>
	/// シーン遷移ログ {from, to}: scene or sub-scene names.
	/// </summary>
	public class SceneTransitionDetail : BaseLogDetailStructure
	{
		public string from;
		public string to;

		protected override Dictionary<string, object> GetDic()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("from", from);
			dic.Add("to", to);
			return dic;
		}
	}

	/// <summary>
	/// ボタン押下ログ {btnID}.
	/// </summary>
	public class PressButtonDetail : BaseLogDetailStructure
	{
		public string btnID;

		protected override Dictionary<string, object> GetDic()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("btnID", btnID);
			return dic;
		}
	}

	/// <summary>
	/// チュートリアルバトルログ {battleStep}, e.g. "Step_1/3_START".
	/// </summary>
	public class TutorialBattleDetail : BaseLogDetailStructure
	{
		public string battleStep;

		protected override Dictionary<string, object> GetDic()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("battleStep", battleStep);
			return dic;
		}
	}

	/// <summary>
	/// オープニングデモログ {demoStep}.
	/// </summary>
	public class OpeningDemoDetail : BaseLogDetailStructure
	{
		public string demoStep;

		protected override Dictionary<string, object> GetDic()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("demoStep", demoStep);
			return dic;
		}
	}
}
