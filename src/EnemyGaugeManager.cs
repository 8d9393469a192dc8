/*
 * Drives an enemy HP bar and turn label from a gauge data object it watches. Update searches each
 * frame for the EnemyWork1 object until it finds an EnemyGaugeCheckMain, grabs the bar and label,
 * and keeps its gData as baseData. Each frame GaugeUpdate copies turn changes straight to the
 * label and animates HP changes: workData holds the target, gaugeData the value on screen.
 */
using UnityEngine;

public class EnemyGaugeManager : MonoBehaviour
{
	private const string BASE_DATA_PATH = "EnemyWork1";

	private bool setFlg = false;
	private float startTime = 0;

	/// <summary>
	/// Shares the watched component's object rather than copying it, so later edits are picked up;
	/// workData and gaugeData are field copies made by SetData.
	/// </summary>
	private ENEMY_GAUGE_DATA baseData;
	private ENEMY_GAUGE_DATA workData = new ENEMY_GAUGE_DATA();
	private ENEMY_GAUGE_DATA gaugeData = new ENEMY_GAUGE_DATA();

	private UILabel  turnLabel;
	private UIProgressBar hpBar;

	public bool varyFlg { get; private set; }
	public bool flashSetFlg { get; private set; }

	public float animationTime = 1.0f;

	private void SetData(ENEMY_GAUGE_DATA _src, ref ENEMY_GAUGE_DATA _dst)
	{
		_dst.hp_max   = _src.hp_max  ;
		_dst.hp_now   = _src.hp_now  ;
		_dst.turn_max = _src.turn_max;
		_dst.turn_count = _src.turn_count;

	}

	private float GetValue(int _now, int _max)
	{
		return (float)_now / (float)_max;
	}

	private void InitSet( ref ENEMY_GAUGE_DATA _gData )
	{

		baseData = _gData;
		SetData(baseData, ref workData);
		SetData(baseData, ref gaugeData);
		// FlashGaugeUpdate writes to hpBar and turnLabel, so both must be found before this runs.
		this.FlashGaugeUpdate();
		this.setFlg = true;
	}

	private void TurnCountSync()
	{
		if (workData.turn_count != baseData.turn_count)
		{
			workData.turn_count = baseData.turn_count;
			gaugeData.turn_count = baseData.turn_count;
			turnLabel.text = gaugeData.turn_count.ToString();
		}
	}

	private void BaseChangeCheck(ref int _workNow, int _baseNow, ref int _workMax, int _baseMax)
	{
		if (_workNow != _baseNow || _workMax != _baseMax)
		{
			this.varyFlg = true;
			_workNow = _baseNow;
			_workMax = _baseMax;
			// A change restarts the animation clock and sets varyFlg until LerpValue reports it is
			// done.
			this.startTime = Time.time;
		}
	}

	private bool LerpValue(ref int _gaugeNow, int _workNow, ref int _gaugeMax, int _workMax, UIProgressBar _bar)
	{
		bool finished = true;

		if (_gaugeNow != _workNow || _gaugeMax != _workMax)
		{
			float pointTime = Time.time - startTime;
			if (pointTime <= (animationTime * 2.0f))
			{

				finished = false;

				// Each frame moves a fraction of the remaining gap from the value currently shown;
				// with animationTime 1, after 0.5 s the step is 0.25 of the gap, and after 2 s it
				// snaps to the target.
				_gaugeNow = Mathf.RoundToInt( NGUIMath.Lerp(_gaugeNow, _workNow, pointTime / (animationTime * 2.0f)) );
				_gaugeMax = Mathf.RoundToInt( NGUIMath.Lerp(_gaugeMax, _workMax, pointTime / (animationTime * 2.0f)) );
			}
			else
			{
				_gaugeNow = _workNow;
				_gaugeMax = _workMax;
			}

			// A shown HP of 0 or below gives an empty bar.
			if (_gaugeNow > 0)
			{
				_bar.value = (float)_gaugeNow / (float)_gaugeMax;
			}
			else
			{
				_bar.value = 0.0f;
			}
		}

		return finished;
	}


	public void ManualInitialize( ref ENEMY_GAUGE_DATA _gData)
	{
		this.InitSet(ref _gData);
	}

	public void FlashGaugeUpdate()
	{

		this.varyFlg = false;

		/*
		 * 
		 * set data
		 */
		SetData(this.baseData, ref this.workData);
		SetData(this.baseData, ref this.gaugeData);

		/*
		 * 
		 * set view
		 */
		this.hpBar.value = GetValue(this.baseData.hp_now, this.baseData.hp_max);
		this.turnLabel.text = this.gaugeData.turn_count.ToString();
	}

	public void GaugeUpdate()
	{
		if (this.setFlg)
		{
			/*
			 * 
			 * 干渉チェック
			 */
			this.TurnCountSync();

			// An animationTime under 0.01 shows changes at once.
			if (this.flashSetFlg || animationTime < 0.01f)
			{
				FlashGaugeUpdate();
			}
			else
			{
				this.BaseChangeCheck(ref this.workData.hp_now, this.baseData.hp_now, ref this.workData.hp_max, this.baseData.hp_max);

				bool ret = this.LerpValue(ref this.gaugeData.hp_now, this.workData.hp_now, ref this.gaugeData.hp_max, this.workData.hp_max, this.hpBar);

				if (ret)
				{
					this.varyFlg = false;
				}
			}
		}
	}

	void Start()
	{
		this.varyFlg = false;
		this.flashSetFlg = false;
		this.startTime = 0.0f;
	}
	
	void Update ()
	{
		this.GaugeUpdate();
		if (!this.setFlg)
		{
			GameObject go = GameObject.Find(BASE_DATA_PATH);

			if (go != null)
			{
				EnemyGaugeCheckMain egc = go.GetComponent<EnemyGaugeCheckMain>();

				if (egc != null)
				{
					this.hpBar = gameObject.transform.FindChild("gauge_hp_enemy"  ).GetComponent<UIProgressBar>();
					this.turnLabel = gameObject.transform.FindChild("label_battle_enemy_turn").GetComponent<UILabel>();
					this.InitSet(ref egc.gData);
				}
			}
		}
	}
}
