/*
 * A draggable map node that holds an optional stage Transform plus its incoming and outgoing line
 * connections. When its local position changes, it moves the stage and re-anchors the connected
 * lines. Update snaps the node back if it goes past half of a 960 width, and on stage nodes keys
 * 1–4 toggle layout parts. Destroying the node destroys its stage and its connection lines, and
 * removes those connections from the neighbouring nodes' lists.
 */
using UnityEngine;
using System.Collections.Generic;
using static Sollanex.QuestMapEditor;

namespace Sollanex
{
    public class StageHandle : MonoBehaviour
    {
        public Transform stage
        {
            get { return _stage; }
            set
            {
                // Assigning a stage moves the handle onto it and records the new position, so
                // Update does not take that move as a drag and reconnect.
                if (value != null) {
                    transform.position = value.position;
                    oldPosition = transform.localPosition;
                }

                _stage = value;
            }
        }
        private Transform _stage = null;

        /// <summary>
        /// The line's length in its own units, multiplied by lossyScale.y to find its far end.
        /// </summary>
        const float LINE_LENGTH = 8.0f;
        /// <summary>
        /// Local x is clamped to ±480.
        /// </summary>
        const float SCREEN_WIDTH = 960;

        bool isStage = true;
        List<MapConnection> backwardConnections = new List<MapConnection>();
        List<MapConnection> fowardConnections = new List<MapConnection>();

        Vector3 oldPosition;

        /// <summary>
        /// Path, under each icon instance, to the card object.
        /// </summary>
        const string CARD_LOCATOR_NAME_HEAD = "root/L_PH_quest_stage_player";

        [SerializeField]
        GameObject deadCircleLocator;
        [SerializeField]
        GameObject moveCircleLocator;
        bool showsMoveCircle
        {
            get { return _showsMoveCircle; }
            set
            {
                // The dead and move circles are shown one at a time.
                deadCircleLocator.SetActive(!value);
                moveCircleLocator.SetActive(value);
                _showsMoveCircle = value;
            }
        }
        bool _showsMoveCircle = true;

        [SerializeField]
        GameObject numLocator;
        bool showsNum
        {
            get { return _showsNum; }
            set
            {
                numLocator.SetActive(value);
                _showsNum = value;
            }
        }
        bool _showsNum = true;

        [SerializeField]
        GameObject iconLocator;
        bool showsCard
        {
            get { return _showsCard; }
            set
            {
                CardObjectSetActive(value);
                _showsCard = value;
            }
        }
        bool _showsCard = true;

        [SerializeField]
        GameObject elementLocator;
        bool showsElement
        {
            get { return _showsElement; }
            set
            {
                elementLocator.SetActive(value);
                _showsElement = value;
            }
        }
        bool _showsElement = true;

        [SerializeField]
        GameObject handleSpriteLocator;

        [SerializeField]
        GameObject[] iconInstances;
        int iconIndex;

        [SerializeField]
        private UILabel stageNumLabel;
        public string stageNumLabelText
        {
            set { stageNumLabel.text = value; }
        }
        
        /// <summary>
        /// Stage nodes show the circle, number, icon and element; other nodes show only the handle
        /// sprite. The dead circle starts hidden in both cases.
        /// </summary>
        public void InitializeView(bool _isStage)
        {
            isStage = _isStage;
		    deadCircleLocator.SetActive(false);

		    moveCircleLocator.SetActive(_isStage);
		    numLocator.SetActive(_isStage);
            iconLocator.SetActive(_isStage);
            elementLocator.SetActive(_isStage);

            handleSpriteLocator.SetActive(!_isStage);

            UIPlayTween ptw;

            // A temporary UIPlayTween plays tween group 165 on the children and is then destroyed.
            ptw = moveCircleLocator.AddComponent<UIPlayTween>();
            ptw.includeChildren = true;
            ptw.resetOnPlay = true;
            ptw.tweenGroup = 165;
            ptw.Play( true );
            Destroy( ptw );
            
            ptw = iconLocator.AddComponent<UIPlayTween>();
            ptw.includeChildren = true;
            ptw.resetOnPlay = true;
            ptw.tweenGroup = 161;
            ptw.Play( true );
            Destroy( ptw );

            // Starts at -1 so that OnDoubleClick moves to index 0.
            iconIndex = -1;
            OnDoubleClick();
        }

        public void AddBackwardConnections( MapConnection _item )
        {
            if (_item == null) { return; }
            
            // A node without a stage is placed, on its first incoming connection, at the far end
            // of that line.
            if (stage == null && backwardConnections.Count == 0) {
                transform.position = CalcPointPosition(_item.line);
                oldPosition = transform.localPosition;
            }

            backwardConnections.Add( _item );

        }
        public void AddFowardConnections( MapConnection _item )
        {
            if (_item == null) { return; }

            // A node without a stage is placed, on its first outgoing connection, at that line's
            // origin.
            if (stage == null && fowardConnections.Count == 0) {
                transform.position = _item.line.position;
                oldPosition = transform.localPosition;
            }

            fowardConnections.Add( _item );
        }
        static Vector3 CalcPointPosition( Transform _from )
        {
            // Lines point along their local −y. For example, z 0 gives the direction (0, −1, 0),
            // so the end is the origin moved down by scale.y × 8.
            float rad = ((_from.eulerAngles.z - 90) * Mathf.Deg2Rad);
            Vector3 direct = new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0);
            return _from.position + direct * _from.lossyScale.y * LINE_LENGTH;
        }
        

        void CardObjectSetActive( bool _value )
        {
            // iconIndex must be a valid index, so InitializeView has to run before showsCard is
            // set.
            iconInstances[iconIndex].transform.Find(CARD_LOCATOR_NAME_HEAD).gameObject.SetActive(_value);
        }

        void Reconnect()
        {
            if (stage != null) {
                stage.position = transform.position;
            }

            foreach (MapConnection item in backwardConnections) {
                item.ConnectLine();
            }
            foreach (MapConnection item in fowardConnections) {
                // Outgoing lines start at this node, so their origin follows it; incoming lines
                // only reconnect.
                item.line.position = transform.position;
                item.ConnectLine();
            }

            // Recording the position stops Update from reconnecting again until the node moves.
            oldPosition = transform.localPosition;
        }

        void Start()
        {
            oldPosition = transform.localPosition;
        }

        void Update()
        {
            // Snapping back comes before the comparison, so an out-of-range drag ends at the last
            // valid position.
            if (Mathf.Abs(transform.localPosition.x) > SCREEN_WIDTH / 2) {
                transform.localPosition = oldPosition;
            }
            if (transform.localPosition.Equals(oldPosition) == false) {
                Reconnect();
            }

            // when isStage is true
            if (isStage) {
                // debug detail layout
                if (Input.GetKeyDown(KeyCode.Alpha1)) {
                    showsMoveCircle = !showsMoveCircle;
                }
                if (Input.GetKeyDown(KeyCode.Alpha2)) {
                    showsNum = !showsNum;
                }
                if (Input.GetKeyDown(KeyCode.Alpha3)) {
                    showsCard = !showsCard;
                }
                if (Input.GetKeyDown(KeyCode.Alpha4)) {
                    showsElement = !showsElement;
                }
            }
        }

        void OnDoubleClick()
        {
            foreach (var item in iconInstances) {
                item.SetActive( false );
            }
            // Cycles through the icons; with three icons, -1 becomes 0, 1 becomes 2, and 2 wraps
            // to 0.
            iconIndex = (iconIndex + 1 >= iconInstances.Length) ? 0 : iconIndex + 1;
            // Applies the current card visibility to the newly chosen icon.
            CardObjectSetActive( showsCard );
            iconInstances[iconIndex].SetActive( true );
        }

        void OnDestroy()
        {
            if (stage != null) {
                Destroy(stage.gameObject);
            }
            foreach (MapConnection item in backwardConnections) {
                // Each incoming connection is also in its source node's outgoing list, so it is
                // removed there before its line is destroyed.
                item.from.fowardConnections.Remove(item);
                Destroy(item.line.gameObject);
            }
            foreach (MapConnection item in fowardConnections) {
                item.to.backwardConnections.Remove(item);
                Destroy(item.line.gameObject);
            }
        }
    }
}
