/*
 * Holds one effect's settings read from a row. These are its ID, a type number mapped from a type
 * name by EffectType, a class name, a prefab file name, loop and random flags, and a list of timed
 * sound entries. SetByObject reads the numbered seF and seL columns as pairs, in order.
 * GetFileName turns the file name into a path under Prefab/, and an empty effect ID marks the
 * entry as null.
 */
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// エフェクトパラメータ
	/// </summary>
	public class EffectParamData : ParamDataBase 
	{
		/// <summary>
		/// エフェクト用のデータ集合オブジェクト
		/// </summary>
		public EffectParamData() 
		{
			this.clsName  = string.Empty;
			this.type     = 1;
			this.filename = string.Empty;
			this.effectID  = string.Empty;
			this.isLoop   = false;
			this.isRand   = false;
			seList = new List<KeyValuePair<float, string>>();
		}

		/// <summary>
		/// Dictionaryからデータをセットする
		/// </summary>
		/// <param name='_obj'>
		/// リソースマネージャから来る
		/// </param>
		public override void SetByObject(Dictionary<string, object> _obj) {
			dic = _obj;
			string typeStr = (string)GetData("type");
			// The type column holds a name; EffectType.NAME_TO_ID converts it, and the result is
			// stored as an int.
			type     = (int)EffectType.NAME_TO_ID(typeStr);
			clsName  = (string)GetData("clsName");
			filename = (string)GetData("fileName");
			effectID = (string)GetData("effectID");
			isLoop   = (bool)GetData("isLoop");
			isRand   = (bool)GetData("isRand");
			int seIndex = 1;
			// Pairs are read from index 1 until a seL name is empty. With seL1 and seL2 filled and
			// seL3 empty, two entries are added, each pairing its seF time with its seL name.
			while (true) {
				string idx = seIndex.ToString();
				float time = (float)GetData("seF" + idx);
				string name = (string)GetData("seL" + idx);
				if (string.IsNullOrEmpty(name))
				{
					break;
				}
				KeyValuePair<float,string> time_name 
					= new KeyValuePair<float, string>(time,name);
				seList.Add(time_name);
				seIndex++;
			}
		}

		/// <summary>
		/// ファイル名を取得
		/// </summary>
		/// <returns>
		/// ファイル名
		/// </returns>
		public string GetFileName()
		{
			string path = string.Empty;

			// An empty file name gives an empty path rather than Prefab/ alone; otherwise a file
			// name fx gives Prefab/fx.
			if(this.filename.Length <= 0)
			{
				return path;
			}

			path = "Prefab/" + this.filename;

			return path;
		}

		/// <summary>
		/// ヌル判定
		/// </summary>
		public bool IsNull()
		{
			// Reads Length, so effectID must not be null; the constructor starts it as an empty
			// string.
			return 0 >= this.effectID.Length;
		}

		//Accesser
		public string effectID   	{ get; private set; } //キー
		public int	  type  		{ get; private set; } //タイプ
		public string clsName  		{ get; private set; } //クラス名
		public string filename 		{ get; private set; } //ファイル名
		public bool   isLoop   		{ get; private set; } //ループ再生するかどうか
		public bool   isRand   		{ get; private set; } //ランダム再生するかどうか
		public List<KeyValuePair<float, string>> seList	{ get; private set; }//SEに関するリスト

	}//EffectParamData
}
