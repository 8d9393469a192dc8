using System.Collections.Generic;
using MiniJSON;
using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// アルバム: the whole album as a JSON text of an object {cardID: count}, count 0 = seen only,
	/// above 0 = obtained that many times. SetWork replaces Work.album with it.
	/// </summary>
	public class AlbumDataConverter
	{
		private Dictionary<string, long> album_ = new Dictionary<string, long>();

		public AlbumDataConverter(string _json)
		{
			Dictionary<string, object> dic = string.IsNullOrEmpty(_json) ? null : Json.Deserialize(_json) as Dictionary<string, object>;
			if (null == dic) { return; }
			foreach (KeyValuePair<string, object> pair in dic)
			{
				album_[pair.Key] = (long)ImpOperator.Cast(pair.Value);
			}
		}

		public void SetWork()
		{
			if (null == Work.album) { return; }
			Work.album.Init();
			foreach (KeyValuePair<string, long> pair in album_)
			{
				if (0L < pair.Value)
				{
					Work.album.SetState(pair.Key, pair.Value, AlbumWork.STATE.OBTAINING);
				}
				else
				{
					Work.album.SetState(pair.Key, AlbumWork.STATE.DISCOVERY);
				}
			}
		}
	}
}
