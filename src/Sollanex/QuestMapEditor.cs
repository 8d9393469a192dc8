/*
 * Builds a chain of draggable stage handles over a quest map and keeps the map's background in
 * step with the scroll position. Awake instantiates the area prefab under stageLocator. It then
 * creates a "prev" handle, numbered handles 001 to 020, an optional 020A handle and an optional
 * "next" handle, and joins each consecutive pair with a MapConnection carrying the line locator
 * between them. Every handle is appended to handleList, and the position snapshots in posXList and
 * posYList are indexed in the same order. Once GameRootManager.isRun is true, Update initialises
 * uiBgMap on the first frame. On every later frame it syncs scrolling and applies Shift-drag group
 * moves.
 */
using UnityEngine;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////////////////

using Sollanex;

///////////////////////////////////////////////////////////////////////////////////////////
namespace Sollanex
{
	public class QuestMapEditor : MonoBehaviour
	{
		/// <summary>
		/// Upper bound of the numbered loop, so stages 001 through 020 get handles; the optional
		/// "A" stage is also looked up by this number.
		/// </summary>
		private const int MAX_STAGE_NUMBER = 20;


		/// <summary>
		/// Path prefixes searched under the area instance; Awake appends a three-digit number,
		/// "prev", "next" or the number plus "A" before calling Find.
		/// </summary>
		private const string STAGE_LOCATOR_NAME_HEAD = "anim_root/quest_stage/L_PH_quest_stage_";
		private const string LINE_LOCATOR_NAME_HEAD = "anim_root/quest_line/L_PH_quest_line_";

		[SerializeField]
		Transform scrollLocator;
		[SerializeField]
		Transform stageLocator;
		[SerializeField]
		UIBg uiBg;
		[SerializeField]
		UIBgMap uiBgMap;
		[SerializeField]
		StageHandle stageHandlePrefab;
		[SerializeField]
		GameObject areaPrefab;
		/// <summary>
		/// Root of the area prefab instance created in Awake; every stage and line locator is found
		/// beneath it.
		/// </summary>
		Transform areaLocator;

		/// <summary>
		/// Becomes true on the first running frame, after uiBgMap is initialised, so scrolling and
		/// handle moves begin only on the following frame.
		/// </summary>
		bool isInit = false;


		/// <summary>
		/// Joins two handles with the line transform drawn between them; the same instance goes
		/// into the from handle's forward list and the to handle's backward list.
		/// </summary>
		public class MapConnection
		{
			public const float LINE_LENGTH = 8.0f;
			public MapConnection(StageHandle _from, StageHandle _to, Transform _line)
			{
				from = _from;
				to = _to;
				line = _line;
			}
			public StageHandle from
			{
				get;
				set;
			}
			public StageHandle to
			{
				get;
				set;
			}
			public Transform line
			{
				get;
				set;
			}
			/// <summary>
			/// Angle comes from world positions and length from local positions; from (0,0) to
			/// (0,16) gives Atan2(16,0) = 90 degrees, plus 90 = 180, and scale Y 16 / 8 = 2.
			/// </summary>
			public void ConnectLine()
			{
				line.SetEulerAngleZ( Mathf.Atan2(to.transform.position.y - from.transform.position.y, to.transform.position.x - from.transform.position.x)*Mathf.Rad2Deg + 90 );
				line.SetLocalScaleY( Vector3.Distance(from.transform.localPosition, to.transform.localPosition) / LINE_LENGTH );
			}
		}

		



		void Awake()
		{
			areaLocator = NGUITools.AddChild(stageLocator.gameObject, areaPrefab).transform;
		
			Transform handleLocator = NGUITools.AddChild(stageLocator.gameObject).transform;
			handleLocator.name = "L_PH_stage_handle";
			StageHandle prevStage = null;
			// The "prev" line joins the prev handle to stage 001; inside the loop line i is
			// fetched after stage i is connected, so line "001" joins 001 to 002.
			Transform prevLine = areaLocator.Find(LINE_LOCATOR_NAME_HEAD + "prev");
			// 前のステージ（まだ＋１されてないのでそのまま）
			prevStage = AddHandle(handleLocator, "prev", false);

			for( int i = 1; i <= MAX_STAGE_NUMBER; i++ )
			{
				// 現在のステージ
				StageHandle stage = AddHandle(handleLocator, i.ToString("D3"));

				// プリント用コネクション
				MapConnection connection = new MapConnection(prevStage, stage, prevLine);

				// 前ステージのForword配列に現在ステージをAdd
				prevStage.AddFowardConnections(connection);

				// 現在ステージ
				stage.stage = areaLocator.Find(STAGE_LOCATOR_NAME_HEAD + i.ToString("D3"));
				// 現在ステージのBack配列に＋１前ステージをAdd
				stage.AddBackwardConnections(connection);

				prevLine = areaLocator.Find(LINE_LOCATOR_NAME_HEAD + i.ToString("D3"));
				prevStage = stage;
			}


			// serialNumberAが付いたステージ
			Transform serialAStage = areaLocator.Find(STAGE_LOCATOR_NAME_HEAD + MAX_STAGE_NUMBER.ToString("D3") + "A");
			// When the area has a 020A stage it is chained after 020 using line "020", and it
			// becomes the stage that "next" attaches to.
			if( serialAStage != null ) 
			{
				StageHandle stage = AddHandle(handleLocator, MAX_STAGE_NUMBER.ToString("D3") + "A");

				// プリント用コネクション
				MapConnection connection = new MapConnection(prevStage, stage, prevLine);

				// 前ステージのForword配列に現在ステージをAdd
				prevStage.AddFowardConnections(connection);

				// 現在ステージ
				stage.stage = areaLocator.Find(STAGE_LOCATOR_NAME_HEAD + MAX_STAGE_NUMBER.ToString("D3") + "A");
				// 現在ステージのBack配列に＋１前ステージをAdd
				stage.AddBackwardConnections(connection);
				prevStage = stage;
			}

			Transform nextLine = areaLocator.Find(LINE_LOCATOR_NAME_HEAD + "next");
            // 過去にガチャイベントをやったユーザーが機種変更した場合にクラッシュするため、nullチェック
            if (nextLine != null)
            {
                // The "next" handle, like "prev", is created with the non-stage view and has no
                // stage locator assigned.
                StageHandle lastStage = AddHandle(handleLocator, "next", false);
                MapConnection connection = new MapConnection(prevStage, lastStage, nextLine);
                prevStage.AddFowardConnections(connection);
                lastStage.AddBackwardConnections(connection);
            }
		}
		

		void Start()
		{
		}


		/// <summary>
		/// Filled by AddHandle in creation order: prev, 001 to 020, then 020A and next when
		/// present; the snapshot lists rely on this order.
		/// </summary>
		List< Transform > handleList = new List<Transform>();
		void Update()
		{
			if (GameRootManager.isRun == true)
			{
				if( isInit == false )
				{
					uiBgMap.Init();
					uiBgMap.SetActive(true);

					isInit = true;
				}
				else
				{

					ScrollUpdate();
					MoveAll_FixX();
					HelpLog();
				}
			}
		}

		/// <summary>
		/// Integer snapshots of each handle's local X (taken when Shift is pressed) and Y (taken at
		/// the end of every frame), indexed like handleList.
		/// </summary>
		List<int> posXList = new List<int>();
		List<int> posYList = new List<int>();

		void HelpLog()
		{
			if( Input.GetKeyDown(KeyCode.F1 ))
			{
			}
		}

		/// <summary>
		/// ★ステージハンドル一つを動かしたら、他も動く（UIをロックする。ロック前の状態を保存）
		/// (なんというかForwordかBackwordのHandleを見つけたら動かす　Forword見つけたらそこから繋がるBackwordのStage見つけて動かさないように感じわるい。どうでも良いけど。。）
		/// </summary>
		void MoveAll_FixX()
		{
			// Skipped until both snapshots exist, so the first frame after Shift is first pressed
			// only records X positions.
			if( posYList.Count > 0 && posXList.Count > 0 )
			{
				
				Transform triggerHandle = null;

				int deltaY = 0;
				int newPosX = 0;

				for( int i = 0; i < handleList.Count; i++ )
				{
						
					// Positions are truncated to int before comparing, so sub-pixel movement is
					// ignored; the first changed handle becomes the trigger, for example y 100 to
					// 130 gives deltaY 30.
					if( (int)handleList[i].localPosition.y != posYList[i] ) 
					{
						triggerHandle = handleList[i];			
						newPosX = posXList[i];
						deltaY = (int)handleList[i].localPosition.y - posYList[i];

						break;
					}
				}

				// While Shift is held, every other handle moves by the same deltaY and the dragged
				// one snaps back to its X from the Shift-press snapshot; with no change deltaY is
				// 0 and nothing moves.
				if(Input.GetKey(KeyCode.LeftShift))
				{
					foreach( Transform item in handleList)
					{
						if(triggerHandle != item)
						{
							item.AddLocalPositionY(deltaY);
						}
						else
						{
							item.SetLocalPositionX(newPosX); // X位置調整

						}
					}

					GameUtility.PrintDebugLog ("-----");
				}
			}






			// X is captured only on the press frame, after the move above, so it keeps the layout
			// from before the drag.
			if( Input.GetKeyDown(KeyCode.LeftShift))
			{
				posXList.Clear();
				for( int i = 0; i < handleList.Count; i++ )
				{
					posXList.Add( (int)handleList[i].localPosition.x );
				}
			}




			// Y is re-captured after the moves are applied, so handles shifted this frame are not
			// seen as changed next frame and deltaY is always per-frame.
			posYList.Clear();
			for( int i = 0; i < handleList.Count; i++ )
			{
				posYList.Add( (int)handleList[i].localPosition.y );
			}
		}



		// スタートさせるためにステージUI用ハンドル作る
		StageHandle AddHandle( Transform _parent, string _tailName, bool _isStage = true)
		{
			StageHandle sh = NGUITools.AddChild(_parent.gameObject, stageHandlePrefab.gameObject).GetComponent<StageHandle>();
			// The clone's name only changes if it contains "xxx(Clone)"; otherwise it keeps the
			// default clone name.
			sh.name = sh.name.Replace ("xxx(Clone)", _tailName);
			sh.InitializeView(_isStage);
			sh.stageNumLabelText = _tailName;

			// Registration here defines the index each handle has in posXList and posYList.
			handleList.Add (sh.transform);

			return sh;
		}



		


		/// <summary>
		/// The background range is 0 to 2303. Above 0 the map moves and its scroll stays at 0; at
		/// -2304 or below it is clamped at 2303 and offset, so -2400 gives a position of -97; in
		/// between, scroll is -posY.
		/// </summary>
		void ScrollUpdate()
		{	
			if(GameRootManager.isRun)
			{	
				// Truncating to int and writing it back to both locators drops the fractional
				// scroll and keeps the stages aligned with the scroll root.
				int posY = (int)scrollLocator.localPosition.y;
				stageLocator.SetLocalPositionY(posY);
				scrollLocator.SetLocalPositionY(posY);

				// y位置が0より上に行ったら
				if(posY > 0){
					uiBgMap.transform.SetLocalPositionY(posY);
					uiBgMap.ForceSetScroll(0);
				}
				else if(posY <= -2304)
				{
					// At the boundary, -2303 still takes the middle branch with scroll 2303, while
					// -2304 lands here with position -1.
					uiBgMap.transform.SetLocalPositionY(posY + 2303);
					uiBgMap.ForceSetScroll(2303);
				}
				else
				{
					// おかしな使い方してるかも
					uiBgMap.transform.SetLocalPositionY(0);
					uiBgMap.ForceSetScroll(-posY);
				}
			}
			else
			{
				uiBgMap.ForceSetScroll(0);
			}
		}
	}
}
