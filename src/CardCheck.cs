/*
 * Once card data reports complete, creates one card sprite per card ID on a single frame, laid out
 * in a grid, and then does nothing more.
 */
using UnityEngine;
using SolviVik;
using Sollanex;

public class CardCheck : MonoBehaviour {

    /// <summary>
    /// Cleared after the first layout, so Update builds the grid only once.
    /// </summary>
    bool flg = true;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if( CardDataManager.IsComplete() && flg){
            int px = 0;
            int py = 0;
            foreach( string id in CardDataManager.GetCardIDList() ){
                CardSprite wk = NGUITools.AddChild<CardSprite>(gameObject);
                wk.CreateBundle(
                    new ItemData(ItemCategoryType.ID.CATE_CARD, id, 1, 0)
                    );
                wk.transform.localPosition = new Vector3(px, py, 0);
                wk.name = CardDataManager.GetCardParam(id).cardName;
                Debug.Log(CardDataManager.GetCardParam(id).cardName);

                px += 300;
                // Rows hold ten cards: px steps 0, 300 … 2700, and reaching 3000 wraps to x 0 on a
                // new row 500 units further along y.
                if( px >= 3000 ){
                    px = 0;
                    py += 500;
                }
            }
            flg = false;
        }
	}
}
