/*
 * Draws an immediate-mode GUI panel that lists card names, filtered by element through a radio
 * grid, once enemy and card data have loaded. Setup creates the single host GameObject. Every
 * OnGUI call rebuilds the id and card lists from the card data and sets selected to -1 before
 * drawing.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;
using Sollanex;

public class GUITest : MonoBehaviour
{
	private static GUITest instance = null;

	public static void Setup ()
	{
		if( instance == null ){
			instance = new GameObject("GUITest_Engine").AddComponent<GUITest>(); 
		}
	}

    /// <summary>
    /// Values 0 to 4 pick one element and 5 shows all cards; grid index i matches attr value i + 1.
    /// </summary>
    public static int					selRadio		= 5;
	public static int					selected		= -1;
	public static string				dispname		= "";
	public static Vector2				scrollPosition	= new Vector2(0, 0);
	public static List<string>			id				= new List<string>();
	public static List<string>			card			= new List<string>();
    public static List<CardWork>        cwList          = new List<CardWork>();
    /// <summary>
    /// Indexed by the card's attr cast to int; indexes 0 and 6 have empty labels.
    /// </summary>
    private static string[]             AttrJpn         = { "", "火属性", "水属性", "木属性", "光属性", "闇属性", "" };

	public void OnGUI()
	{
		if( EnemyManager.IsComplete() == true &&
            CardDataManager.IsComplete() == true ){

			selected = -1;
			id = new List<string>();
			card = new List<string>();
			foreach( var item in CardDataManager.GetCardParamList() ){
                // For example, selRadio 1 keeps only cards whose attr is 2, which AttrJpn labels
                // 水属性.
                if ((int)item.attr == selRadio + 1 || selRadio == 5){
				    id.Add( item.cardID );
				    // Each entry shows the element label in brackets and the card name between two
				    // dashed rules.
				    card.Add( "---------------------------------------------------------------------\n【" + AttrJpn[(int)item.attr] + "】" + item.cardName + "\n---------------------------------------------------------------------" );
                }
			}

            GUIStyle gs = new GUIStyle();
            gs.normal.textColor = Color.white;

			GUI.Box( new Rect( 0, 0, Screen.width, 200 ), "" );
			GUILayout.BeginArea( new Rect( 5, 5, Screen.width, 190 ) );

            GUILayout.Box("■　検索フィルタ　■");
            string[] attrLabels = new string[6] { "火属性", "水属性", "木属性", "光属性", "闇属性", "全属性" };
            selRadio = GUILayout.SelectionGrid(selRadio, attrLabels, 6, "Toggle");    

			GUILayout.BeginHorizontal();
			if( GUILayout.Button("削除ボタン") ){
			}
			GUILayout.EndHorizontal();
            
            GUILayout.Box("■　ファントム一覧　■");
			scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width), GUILayout.Height(90));
			selected = GUILayout.SelectionGrid(selected, card.ToArray(), 1, gs);
			GUILayout.EndScrollView();

			GUILayout.EndArea();
		}
	}
}
