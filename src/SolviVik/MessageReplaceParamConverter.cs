using System.Collections.Generic;
using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// メッセージ置換パラメータ: JSON {value: string, type: MsgReplaceRuleType value (a number; a
	/// type name or a boxed ID is read too)}.
	/// </summary>
	public class MessageReplaceParamConverter
	{
		public MsgReplaceRuleType.ID type { get; private set; }
		public string value { get; private set; }

		public MessageReplaceParamConverter(Dictionary<string, object> _dic)
		{
			type = MsgReplaceRuleType.ID.REPLACE_TYPE_NULL;
			value = string.Empty;
			if (null == _dic) { return; }

			value = (string)_dic.SafeGetObjectValue("value");

			object obj = _dic.SafeGetValue("type");
			if (obj is MsgReplaceRuleType.ID)
			{
				type = (MsgReplaceRuleType.ID)obj;
			}
			else
			{
				// Enum.Parse reads both the number and the name.
				type = EnumUtil.NameToEnum<MsgReplaceRuleType.ID>((string)ImpOperator.Cast(obj), MsgReplaceRuleType.ID.REPLACE_TYPE_NULL);
			}
		}

		/// <summary>
		/// A list of replace parameter objects; anything else gives an empty list.
		/// </summary>
		public static List<MessageReplaceParamConverter> ConvertList(object _list)
		{
			List<MessageReplaceParamConverter> ret = new List<MessageReplaceParamConverter>();
			List<object> list = _list as List<object>;
			if (null == list) { return ret; }
			foreach (object obj in list)
			{
				ret.Add(new MessageReplaceParamConverter(obj as Dictionary<string, object>));
			}
			return ret;
		}
	}
}
