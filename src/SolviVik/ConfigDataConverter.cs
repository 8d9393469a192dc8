using System.Collections.Generic;
using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// コンフィグ: the player's saved settings. A JSON object (not a text) {lang: LangType value},
	/// sent as the UPDATE_CONFIG "config" and received as the login "config".
	/// </summary>
	public class ConfigDataConverter
	{
		public LangType.ID lang { get; set; }

		public ConfigDataConverter()
		{
			lang = LangType.ID.MSG_LANG_TYPE_NULL;
		}

		/// <summary>
		/// A null dictionary or a missing key leaves MSG_LANG_TYPE_NULL.
		/// </summary>
		public ConfigDataConverter(Dictionary<string, object> _dic) : this()
		{
			if (null == _dic) { return; }
			lang = (LangType.ID)(int)_dic.SafeGetObjectValue("lang");
		}

		public Dictionary<string, object> GetDic()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("lang", (int)lang);
			return dic;
		}

		/// <summary>
		/// MSG_LANG_TYPE_NULL keeps the language Work.config has.
		/// </summary>
		public void SetWork()
		{
			if (null == Work.config) { return; }
			if (LangType.ID.MSG_LANG_TYPE_NULL != lang)
			{
				Work.config.SetLangType(lang);
			}
		}
	}
}
