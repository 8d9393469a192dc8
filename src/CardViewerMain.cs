/*
 * Adds the data managers and builds a scroll view, then waits for the managers to finish loading
 * before filling the view with one half-scale thumbnail per card whose small image loads.
 * Double-clicking a thumbnail spawns a full card in "Panel". In the VIEW state, Update sets that
 * card's scale from the "Scaler" scroll bar every frame. Clicking the card removes it, and
 * clicking "OrangeButton" resets the bar. selectedID blocks a second pick until the shown card is
 * deleted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SolviVik;
using Sollanex;

public class CardViewerMain : SingletonMonoBehaviour<CardViewerMain>
{
    enum STATE
    {
        CARD_SET,
        VIEW,
    }
    STATE state;
    GameObject pickCard;

    GameObject buttonUp;
    GameObject buttonDown;

    GameObject sv;
    ScrollViewUtility svuComp;
    /// <summary>
    /// Empty means no card is shown; PickEvent only acts while it is empty, and DeleteEvent empties
    /// it again.
    /// </summary>
    string selectedID = string.Empty;

    public override void OnInitialize ()
    {
        // These managers load their data asynchronously; InitCoroutine polls each one's IsComplete
        // before Init reads card data.
        gameObject.AddComponent<SolviVik.ResourceManager>();
        gameObject.AddComponent<SolviVik.MsgManager>();
        gameObject.AddComponent<Sollanex.CardDataManager>();
        gameObject.AddComponent<Sollanex.ItemDataManager>();  
        gameObject.AddComponent<Sollanex.EnemyManager>();

        sv = NGUITools.AddChild( GameObject.Find("UI Root"), Resources.Load<GameObject>("Prefab/SampleSV/ScrollView"));
        svuComp = sv.GetComponent<ScrollViewUtility>();
        svuComp.SetSize(800, 1100);
        svuComp.SetBarSize(ScrollViewUtility.SCROLL.VERTICAL, 40, 1100);
        svuComp.SetBarPosition(ScrollViewUtility.SCROLL.VERTICAL, new Vector3(420, 0));
        svuComp.SetBarSize(ScrollViewUtility.SCROLL.HORIZONTAL, 800,40);
        svuComp.SetBarPosition(ScrollViewUtility.SCROLL.HORIZONTAL, new Vector3(0, -570));
        svuComp.gridUtility.SetCellSize(150,185);
        svuComp.SetScrollDirection(ScrollViewUtility.SCROLL.UNRESTRICTED_V, 10);

		StartCoroutine( InitCoroutine() );

	}

	/// <summary>
	/// Waits until every manager has finished loading before Init.
	/// </summary>
	IEnumerator InitCoroutine()
	{
		// yield return 0 waits one frame per poll, so the managers are waited on one after
		// another.
		while( MsgManager.IsComplete() == false ){
			yield return 0;
		}
        while (CardDataManager.IsComplete() == false) {
            yield return 0;
        }
        while (ItemDataManager.IsComplete() == false) {
            yield return 0;
        }
        while (EnemyManager.IsComplete() == false) {
            yield return 0;
        }
		Init();
	}

	void Init()
	{
        foreach (var item in CardDataManager.GetCardParamList())
        {
         
            CardWork wk = new CardWork();

            wk.SetByCardID(item.cardID, -1, 1, 0);

            GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/SampleCardSprite/CardSprite")) as GameObject;
            // The CardWork travels with the instance through CWAssessor, so PickEvent can read it
            // back from the "cardBundle" child.
            obj.AddComponent<CWAssessor>().cardWork = wk;
            // PickEvent and ListHider look thumbnails up by this exact name.
            obj.name = "cardBundle";
            Sprite sprite = Resources.Load<Sprite>("Image/Card/Phantom/" + item.cardImgFileS);
            // When the card has no small image, the instance is left as it is and never added to
            // the scroll view.
            if (sprite == null)
            {

            }
            else
            {
                UI2DSprite uisprite = obj.GetComponent<UI2DSprite>();
                uisprite.sprite2D = sprite;
                uisprite.SetDimensions((int)sprite.rect.width, (int)sprite.rect.height);

                svuComp.AddContent(obj);

                svuComp.SetTarget("PickEvent", this.gameObject);
                // Halves the x and y scale of the object that GetContent returns.
                svuComp.GetContent().transform.localScale = new Vector3(0.5f, 0.5f, 1);
                GameObject.Find("OrangeButton").AddComponent<MouseEventWatcher>().SetTarget("InitRatioEvent", this.gameObject);
            }
        }
        svuComp.SetHider();
        // Set only after the content is built; until then state holds CARD_SET, its first and
        // default value, so Update does nothing.
        state = STATE.VIEW;
	}
    void Update()
    {
        switch (state)
        {
            case STATE.CARD_SET:
                break;
            case STATE.VIEW:
                UILabel ratio = GameObject.Find("OrangeButton").GetComponent<UILabel>();
                if (pickCard != null)
                {
                    float value = GameObject.Find("Scaler").GetComponent<UIScrollBar>().value;
                    // Zoom is the bar value times 3.2, for example 0.3125 gives 1.0 and the full
                    // bar gives 3.2; the label shows this number.
                    float zoom = value * 3.2f;
                    pickCard.transform.localScale = new Vector3(zoom, zoom, 1);
                    ratio.text = zoom.ToString();
                }
                else
                {
                    ratio.text = "pls set";
                }
                break;
                
        }
    }
    void PickEvent(MouseEventWatcher _obj)
    {
        // Acts only on a double-click, and only while no card is selected.
        if (_obj.timing == MouseEventWatcher.TIMING.DOUBLE_CLICK && selectedID == string.Empty)
        {
            // The watcher sits on the thumbnail's parent cell, so the card data is found on the
            // child named "cardBundle".
            CardWork cw = _obj.transform.FindChild("cardBundle").GetComponent<CWAssessor>().cardWork;
            selectedID = cw.card.cardID;
            if (pickCard != null)
            {
                Destroy(pickCard);
            }
            pickCard = Instantiate(Resources.Load<GameObject>("Prefab/SampleCardSprite/CardBundle")) as GameObject;
            pickCard.GetComponent<CardSprite>().CreateBundle(cw);
            // Parented under "Panel" and reset to the centre at 1x; the next VIEW frame replaces
            // the scale with the scroll-bar zoom.
            pickCard.transform.parent = GameObject.Find("Panel").transform;
            pickCard.transform.localScale = new Vector3(1, 1, 1);
            pickCard.transform.localPosition = new Vector3(0, 0, 0);
            // Clicks on the enlarged card go to DeleteEvent.
            pickCard.AddComponent<MouseEventWatcher>().SetTarget("DeleteEvent", this.gameObject);
        }
    }

    void DeleteEvent(MouseEventWatcher _obj)
    {
        if (_obj.timing == MouseEventWatcher.TIMING.CLICK)
        {
            Destroy(pickCard);
            pickCard = null;
            // Clearing the ID lets the next double-click pick a card again.
            selectedID = string.Empty;
        }
    }
    void InitRatioEvent(MouseEventWatcher _obj)
    {
        if (_obj.timing == MouseEventWatcher.TIMING.CLICK)
        {
            // 0.3125 × 3.2 = 1.0, so this brings the zoom back to actual size.
            GameObject.Find("Scaler").GetComponent<UIScrollBar>().value = 0.3125f;
        }
    }
    void OnClickEvent(MouseEventWatcher _obj)
    {
        if (_obj.timing == MouseEventWatcher.TIMING.CLICK && pickCard != null)
        {
            float carryover;
            // TryParse leaves carryover at 0 when the label is not a number, so the scale stays
            // the same.
            float.TryParse(buttonDown.GetComponent<UILabel>().text, out carryover);
            // Adds the parsed step to the current x scale, applies the result to both axes and
            // shows it on buttonUp's label.
            var scale = pickCard.transform.localScale.x + carryover;
            pickCard.transform.localScale = new Vector3(scale, scale, 1);
            buttonUp.GetComponent<UILabel>().text = scale.ToString();
        }
    }
}
