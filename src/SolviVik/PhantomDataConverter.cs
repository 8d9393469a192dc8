/*
 * Item converter for cards. It adds exp, which Decode requires, and breakCount, which
 * GetJsonSource writes but Decode does not read, so a card decoded from JSON keeps breakCount 0.
 */
using System.Collections.Generic;
using MiniJSON;
using SolviVik;
using UnityEngine;

namespace SolviVik{
	public class PhantomDataConverter : ItemDataConverter {

		public int exp { get; set; }
        public int breakCount { get; set; }

		public PhantomDataConverter() {
		}

		public PhantomDataConverter(string _json) : base(_json) {
		}

		protected override Dictionary<string, object> Decode(string _json) {
			var dec = base.Decode(_json);
			exp = (int)ImpOperator.Cast(dec["exp"]);
			return dec;
		}

		protected override Dictionary<string, object> GetJsonSource() {
			var returnDic = base.GetJsonSource();
			returnDic.Add("exp", exp);
            returnDic.Add("breakCount", breakCount );
			return returnDic;
		}
	}
}
