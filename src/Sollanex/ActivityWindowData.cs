using System.Collections.Generic;
using Sollanex;

namespace Sollanex {
/// <summary>
/// アクティビティに表示する人のデータ
/// </summary>
public class ActivityWindowData {
	/// <summary>
	/// An empty innerID_ marks the entry as empty, as read by isNull.
	/// </summary>
	private string innerID_      = string.Empty;
	private string senderID_     = string.Empty;
	private string activityID_   = string.Empty;

	private string dispMessage_  = string.Empty;
	private bool   isLiked_      = false;
	private long   date_         = 0;

    //ウィンドウ文言
    private string dispWindowText_ = string.Empty;


	public ActivityWindowData() {
		Init();
	}
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		isLiked_       = false;
        isIllegal      = false;
		date_          = 0;

		innerID_       = string.Empty;
		senderID_      = string.Empty;
		activityID_    = string.Empty;

		dispMessage_   = string.Empty;

        dispWindowText_= string.Empty;
    }//public void Init()



	/// <summary>
	/// フレンド通知データ受取時に実行
	/// </summary>
	/// <param name="_param">Data from recieve data</param>
	public void FromRecvParam(SolviVik.FriendActivityConverter _param) {
		// The server fields are copied before the lookup, so an entry with an unknown activityID
		// still keeps its IDs, time and like state.
		innerID_      = _param.id;
		senderID_     = _param.userID;
		activityID_   = _param.dataID;
		isLiked_      = _param.isLiked;
		date_         = _param.createdTime;
		


		//メッセージデータを作成
		ActivityParamData activityParam = ActivityDataManager.GetActivityParam(activityID_);
	
		// With no matching activity parameters, both texts stay as they were and the entry is
		// flagged isIllegal.
		if(!activityParam.IsNull()) {
			dispMessage_        = MsgReplaceManager.Replace(activityParam.textMsgID, _param.paramList);
            // GetWindowText changes _param.paramList in place, so it must run after dispMessage_
            // has been built from the full list.
            dispWindowText_     = GetWindowText(_param.paramList);
		}else {
			isIllegal = true;
		}
	}//public void FromRecvParam(SolviVik.FriendActivityConverter _param) {

    /// <summary>
    /// アクティビティウィンドウに表示する文章作成
    /// </summary>
    private string GetWindowText(List<SolviVik.MessageReplaceParamConverter> _replaceList) {

        ActivityParamData activityParam = ActivityDataManager.GetActivityParam(activityID_);

        switch (activityParam.type) {
            case ActivityType.ID.TYPE_PHANTOM:    //幽霊
                // Drops the first replace parameter from the list passed in, which is the caller's
                // own list; throws if that list is empty.
                _replaceList.RemoveAt(0);  //ウィンドウに表示する文章に幽霊の名前はいらない
                break;
            case ActivityType.ID.TYPE_MISSION:    //ミッション
                break;
            case ActivityType.ID.TYPE_AREA:       //エリア解放
                break;
            case ActivityType.ID.TYPE_AHEAD:      //先着
                break;
            default:
                break;
        }

        // The activity's item name is appended as the last replace parameter, after any the server
        // sent.
        var dic = new Dictionary<string, object>(){{"value" , activityParam.itemID},
                                                   {"type" , MsgReplaceRuleType.ID.REPLACE_TYPE_ITEM_NAME}};
        _replaceList.Add(new SolviVik.MessageReplaceParamConverter(dic));

        return MsgReplaceManager.Replace(activityParam.winTextMsgID, _replaceList);
    }






	#region アクセサ
	/// <summary>
	/// 空のデータかどうか
	/// </summary>
	public bool isNull {
		get {
			return innerID_ == string.Empty;
		}
	}//public bool isNull



	/// <summary>
	/// （サーバー側で削除された）不正データ
	/// </summary>
	public bool isIllegal {
		get;
		set;
	}



	/// <summary>
	///  「いいね」押下状況
	/// </summary>
	public bool isLiked {
		set { isLiked_ = value;	}
		get { return isLiked_; }
	}//public bool isLiked {



	/// <summary>
	/// フレンド追加時間
	/// </summary>
	public long date {
		get { return date_; }
	}//public long date {



	/// <summary>
	/// 通知固有ID
	/// </summary>
	public string innerID {
		get { return innerID_; }
	}//	public string innerID {



	/// <summary>
	/// 新規フレンドのID
	/// </summary>
	public string senderID {
		get { return senderID_; }
	}//public string senderID {



	/// <summary>
	/// アクティビティ取得条件パラメータID
	/// </summary>
	public string activityID {
		get { return activityID_; }
	}//public string activityID {



	/// <summary>
	/// 表示用テキストの取得
	/// </summary>
	public string dispMessage {
		get { return dispMessage_;	}
	}//public string dispMessage {

    /// <summary>
    /// ウィンドウ表示用に加工されたテキストの取得
    /// </summary>
    public string dispWindowText {
        get { return dispWindowText_; }
    }

	#endregion
}
}
