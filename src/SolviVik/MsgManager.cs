/*
 * Loads localized message text per message type and ID and builds display strings from it. GetURL
 * lists one file per type with the language extension filled in, and CreateDic turns each file's
 * JSON rows into MsgData entries. Static lookups read the shared instance's two-level table and
 * return null when the instance, type, ID or page is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/**
	@brief メッセージ・マネージャ
*/
namespace SolviVik
{
	/// <summary>
	/// One message's text, split into pages; page 0 comes from the constructor and later pages are
	/// appended in order.
	/// </summary>
	public class MsgData
	{
		public MsgData(Sollanex.MsgType.ID _msgType, Sollanex.LangType.ID _langType, string _msgID, string _text)
		{
			msgType_ = _msgType;
			msgLangType_ = _langType;
			msgID_ = _msgID;
			listText_ = new List<string>();
			AddPage(_text);
		}

		public Sollanex.MsgType.ID msgType{ get{ return msgType_; } }
		public Sollanex.LangType.ID msgLangType{ get{ return msgLangType_; } }

		public int numPage{ get{ return listText_.Count; } }

		/// <summary>
		/// Returns null for a negative page or one at or past numPage, e.g. page 2 of a two-page
		/// message.
		/// </summary>
		public string GetText(int _page)
		{
			if((0 > _page) || (_page >= numPage))
			{ return null; }

			return listText_[_page];
		}

		public void AddPage(string _text)
		{
			listText_.Add(_text);
		}
	
		Sollanex.MsgType.ID msgType_;
		Sollanex.LangType.ID msgLangType_;
		string msgID_;
		List<string> listText_;
	}



	//==================================================
	public class MsgManager : ParamDataManagerBase<MsgManager>
	{
		public static MsgData GetMsgData(string _msgID, Sollanex.MsgType.ID _msgType){ return GetMsgData(_msgID, _msgType, langType); }
		public static MsgData GetMsgData(string _msgID, Sollanex.MsgType.ID _msgType, Sollanex.LangType.ID _langType)
		{
			var pMM = instance;
			if(null == pMM) { return null; }
			if(!pMM.dicMsgData_.ContainsKey(_msgType)) { return null; }
			if(!pMM.dicMsgData_[_msgType].ContainsKey(_msgID)) { return null; }
			return pMM.dicMsgData_[_msgType][_msgID];
		}

		/// <summary>
		/// The default overload reads page 0 of a system message in the current language.
		/// </summary>
		public static string GetText(string _msgID, Sollanex.MsgType.ID _msgType = Sollanex.MsgType.ID.MSG_TYPE_SYSTEM){ return GetText(_msgID, _msgType, 0, langType); }
		public static string GetText(string _msgID, Sollanex.MsgType.ID _msgType, int _page){ return GetText(_msgID, _msgType, _page, langType); }
		public static string GetText(string _msgID, Sollanex.MsgType.ID _msgType, int _page, Sollanex.LangType.ID _langType)
		{
			var pMD = GetMsgData(_msgID, _msgType, _langType);
			if(null == pMD) { return null; }
			return pMD.GetText(_page);
		}

		/// <summary>
		/// A single value fills the unnumbered $$_NUM_$$ token, while several fill $$_NUM1_$$,
		/// $$_NUM2_$$ and so on by position, so ReplaceNum("$$_NUM1_$$/$$_NUM2_$$", 3, 7) gives
		/// "3/7". With no values the text comes back as is.
		/// </summary>
		public static string ReplaceNum(string _strSrc, params int[] _nums)
		{
			if(null == _strSrc){ return null; }
			if(1 == _nums.Length) { return _strSrc.Replace("$$_NUM_$$", _nums[0].ToString()); }
			for(int i = 0; _nums.Length > i; i++) { _strSrc = _strSrc.Replace("$$_NUM" + (i+1).ToString() + "_$$", _nums[i].ToString()); }
			return _strSrc;
		}

		/// <summary>
		/// Same scheme as the int overload, with $$_FLOAT_$$ tokens.
		/// </summary>
		public static string ReplaceNum(string _strSrc, params float[] _nums)
		{
			if(null == _strSrc){ return null; }
			if(1 == _nums.Length) { return _strSrc.Replace("$$_FLOAT_$$", _nums[0].ToString()); }
			for(int i = 0; _nums.Length > i; i++) { _strSrc = _strSrc.Replace("$$_FLOAT" + (i+1).ToString() + "_$$", _nums[i].ToString()); }
			return _strSrc;
		}
		/// <summary>
		/// Same single-versus-numbered scheme as ReplaceNum, for $$_NAME_$$ tokens.
		/// </summary>
		public static string ReplaceName(string _strSrc, params string[] _names)
		{
			if(null == _strSrc){ return null; }
			if(1 == _names.Length) { return _strSrc.Replace("$$_NAME_$$", _names[0]); }
			for(int i = 0; _names.Length > i; i++) { _strSrc = _strSrc.Replace("$$_NAME" + (i+1).ToString() + "_$$", _names[i]); }
			return _strSrc;
		}
		public static string ReplaceItem(string _strSrc, params string[] _names)
		{
			if(null == _strSrc){ return null; }
			if(1 == _names.Length) { return _strSrc.Replace("$$_ITEM_$$", _names[0]); }
			for(int i = 0; _names.Length > i; i++) { _strSrc = _strSrc.Replace("$$_ITEM" + (i+1).ToString() + "_$$", _names[i]); }
			return _strSrc;
		}

		/// <summary>
		/// Each start token becomes the colour text from SysColor.GetTextRGB and each end token
		/// becomes the closing [-] tag; one colour uses the unnumbered pair, several use pairs
		/// numbered from 1.
		/// </summary>
		public static string ReplaceColor(string _strSrc, params Color32[] _colors)
		{
			if(null == _strSrc){ return null; }

			if(1 == _colors.Length)
			{
				_strSrc = _strSrc.Replace("$$_COL_S_$$", SysColor.GetTextRGB(_colors[0]));
				_strSrc = _strSrc.Replace("$$_COL_E_$$", "[-]");
				return _strSrc;
			}
			for(int i = 0; _colors.Length > i; i++)
			{
				_strSrc = _strSrc.Replace("$$_COL_S" + (i+1).ToString() + "_$$", SysColor.GetTextRGB(_colors[i]));
				_strSrc = _strSrc.Replace("$$_COL_E" + (i+1).ToString() + "_$$", "[-]");
			}
			return _strSrc;
		}

		public static string AddColor(string _strSrc, SysColor.TYPE _colType)
		{
			return AddColor(_strSrc, SysColor.GetCol(_colType));
		}

		/// <summary>
		/// Wraps the text in a colour tag and a closing [-]; null or empty text is returned
		/// unchanged, so no empty tag pair is produced.
		/// </summary>
		public static string AddColor(string _strSrc, Color32 _col)
		{
			if(!string.IsNullOrEmpty(_strSrc))
			{_strSrc = SysColor.GetTextRGB(_col) + _strSrc + "[-]";}
			return _strSrc;
		}

		//--------------------------------------------------
		// 数値を通貨形式に変換
		public static string GetCurrencyJPY(float _num)
		{
			// Builds a new culture on each call and overrides its currency symbol before
			// formatting with the "c" specifier.
			var culture = new CultureInfo("ja-JP", true);
			culture.NumberFormat.CurrencySymbol = "￥";
			return _num.ToString("c", culture);
		}
		public static string GetCurrencyUSD(float _num)
		{
			var culture = new CultureInfo("en-US", true);
			return _num.ToString("c", culture);
		}
	

		//--------------------------------------------------

		private string ReplaceLangType(string _strSrc, string _strReplace)
		{
			if(null == _strSrc){ return null; }
			return _strSrc.Replace("$$LANG_TYPE$$", _strReplace);
		}

		//--------------------------------------------------
		public static void Reload()
		{
			// Clearing listURL_ makes GetURL rebuild the file list, so a changed language setting
			// picks up new file names.
			var pMM = instance;
			if(null == pMM){ return; }
			pMM.dicMsgData_.Clear();
			pMM.listURL_.Clear();
			pMM.Reload_();
		}
		
		//--------------------------------------------------
		protected override void CreateDic(int _idx, List<object> _listJson)
		{
			// Index 0 maps to message type 1, the same offset GetURL uses when it lists files
			// starting from type 1.
			var msgType = (Sollanex.MsgType.ID)(_idx+1);
			if(!dicMsgData_.ContainsKey(msgType))
			{ dicMsgData_[msgType] = new Dictionary<string, MsgData>(); }
			CreateParamData(dicMsgData_[msgType], _listJson, msgType, langType);
		}

		//--------------------------------------------------
		private void CreateParamData(Dictionary<string, MsgData> _dicParam, List<object> _listJson, Sollanex.MsgType.ID _msgType, Sollanex.LangType.ID _langType)
		{
			_dicParam.Clear();
			
			var strLangExt = Sollanex.LangType.ID_TO_EXT(_langType);
			MsgData pMD = null;
			// A named row starts a new message, with text from the column named by the language
			// extension, and a repeated name replaces the earlier entry. An unnamed row adds a
			// page to the latest message, so the first row must be named.
			foreach(var objJson in _listJson)
			{
				var dicJson = CastJsonDic(objJson);
				var strName = (string)PjDictionaryExtension.SafeGetObjectValue(dicJson, "name");
				var strText = (string)PjDictionaryExtension.SafeGetObjectValue(dicJson, strLangExt);
				if(!string.IsNullOrEmpty(strName))
				{
					pMD = new MsgData(_msgType, _langType, strName, strText);
					_dicParam[strName] = pMD;
				}
				else { pMD.AddPage(strText); }
			}

		}

		Dictionary<Sollanex.MsgType.ID, Dictionary<string, MsgData>> dicMsgData_ = new Dictionary<Sollanex.MsgType.ID, Dictionary<string, MsgData>>();


		//--------------------------------------------------
		static Sollanex.LangType.ID langType
		{ get{ return (null != Sollanex.Work.config) ? Sollanex.Work.config.langType : Sollanex.GameConfig.LANG_TYPE_DEFAULT; } }

		/// <summary>
		/// Builds the list once, for types 1 to 9, replacing $$LANG_TYPE$$ in each file name with
		/// the current language extension, then returns a fresh array on each call.
		/// </summary>
		protected override string[] GetURL()
		{
			var strLangExt = Sollanex.LangType.ID_TO_EXT(langType);

			if(0 >= listURL_.Count)
			{
				for(int i = 1; 10 > i; i++)
				{
					var strFile = Sollanex.MsgType.ID_TO_FILE((Sollanex.MsgType.ID)i);
					strFile = ReplaceLangType(strFile, strLangExt);
					listURL_.Add(strFile);
				}
			}
			return listURL_.ToArray();
		}
		List<string> listURL_ = new List<string>();
	}
}
