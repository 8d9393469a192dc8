/*
 * Records the latest NGUI pointer event on its object in timing and forwards the component itself
 * to a registered target with SendMessage. Awake gives the object a trigger BoxCollider if it has
 * none, remembering that it did, and asks the object's components to run ResizeCollider. SetTarget
 * must be called before events go anywhere; until then, or while sendStopFlg is set, events only
 * update timing. Remove destroys the collider only when Awake added it, then destroys the
 * component.
 */
using UnityEngine;

// -オブジェクトにつけて押された、ホバーされた、クリックされた
// -ときにそのイベントをメッセージで送る
public class MouseEventWatcher:MonoBehaviour {

    // -一番最後に処理されたイベントのタイミング
    public TIMING timing { get; private set; }

    // -イベントのタイミング
    public enum TIMING:int {
        // -とりあえず初期値
        NULL,
        // -プレスタイミング
        PRESS_START,
        // -プレス解除タイミング
        PRESS_END,
        // -ホバー開始タイミング
        HOVER_START,
        // -ホバー終了タイミング
        HOVER_END,
        // -クリックタイミング
        CLICK,
        // -ダブルクリックタイミング
        DOUBLE_CLICK
    }

    // -コライダー追加したかどうかのフラグ
    private bool addColliderFlg;
    // -メッセージ
    private string message;
    // -メッセージを渡すオブジェクト
    private GameObject targetObject;
    // -オブジェクトにメッセージを送らない用
    public bool sendStopFlg;

    // -このスクリプトのターゲットにコライダーがなかったら
    // -コライダーを適当に追加する
    private void Awake() {
        // -クリックを拾うのでcolliderがないときは、追加してtrueにして
        // -削除時に消すようにする
        if ( GetComponent<BoxCollider>() == null ) {
            // Remembered so Remove destroys only a collider this component created, leaving one
            // the object already had.
            addColliderFlg = true;
            gameObject.AddComponent<BoxCollider>().isTrigger = true;
        }
        // -大きさを合わせておく
        // -どうやらTweenSizeは対応していない
        SendMessage("ResizeCollider");
        // -イベント発生しているタイミングを初期値にしておく
        timing = TIMING.NULL;
    }
    public void Remove() {
        // -コライダー追加しているなら消す
        if ( addColliderFlg ) {
            Destroy(GetComponent<BoxCollider>());
        }
        // -コンポーネント破棄
        Destroy(this);
    }
    // -送るメッセージと送る対象を登録する
    public void SetTarget(string _message,GameObject _obj) {
        message = _message;
        targetObject = _obj;
    }
    // -送る処理
    private void SendMessage(MouseEventWatcher _component) {
        // -送る対象が登録されていて、かつ
        // -送らないフラグが立っていなかったら
        if ( targetObject != null && !sendStopFlg ) {
            // -送る
            targetObject.SendMessage(message,_component,SendMessageOptions.DontRequireReceiver);
        }
    }

// -NGUIの仕組みを使わせてもらう
// -それぞれイベントに対応するメソッド
    private void OnPress(bool _isDown ) { 
        if ( _isDown ) {
            timing = TIMING.PRESS_START;
        } else {
            timing = TIMING.PRESS_END;
        }
        // Calls the private overload taking this component, not Unity's SendMessage(string), so
        // the receiver gets the watcher and can read timing from it.
        SendMessage(this);
    }
    private void OnHover(bool _isOver) {
        if ( _isOver ) {
            timing = TIMING.HOVER_START;
        } else {
            timing = TIMING.HOVER_END;
        }
        SendMessage(this);
    }
    private void OnClick() {
        timing = TIMING.CLICK;
        SendMessage(this);
    }
    private void OnDoubleClick() {
        timing = TIMING.DOUBLE_CLICK;
        SendMessage(this);
    }
}
