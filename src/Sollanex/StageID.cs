// Type:M_Stage.
namespace Sollanex {
	/// <summary>
	/// Stage IDs. Main stages run in map order with consecutive values, so ID + 1 is the next stage
	/// and ID - 1 the one before it; branch stages and the prologue stage come after them. The name
	/// table and the number table share indexes with the enum order.
	/// </summary>
	public static class StageID {
		public enum ID {
			STAGE_ID_NULL	= 0,	//空白.
			STAGE_M001,		//メイン001.
			STAGE_M002,		//メイン002.
			STAGE_M003,		//メイン003.
			STAGE_M004,		//メイン004.
			STAGE_M005,		//メイン005.
			STAGE_M006,		//メイン006.
			STAGE_M007,		//メイン007.
			STAGE_M008,		//メイン008.
			STAGE_M009,		//メイン009.
			STAGE_M010,		//メイン010.
			STAGE_M011,		//メイン011.
			STAGE_M012,		//メイン012.
			STAGE_M013,		//メイン013.
			STAGE_M014,		//メイン014.
			STAGE_M015,		//メイン015.
			STAGE_M016,		//メイン016.
			STAGE_M017,		//メイン017.
			STAGE_M018,		//メイン018.
			STAGE_M019,		//メイン019.
			STAGE_M020,		//メイン020.
			STAGE_M021,		//メイン021.
			STAGE_M022,		//メイン022.
			STAGE_M023,		//メイン023.
			STAGE_M024,		//メイン024.
			STAGE_M025,		//メイン025.
			STAGE_M026,		//メイン026.
			STAGE_M027,		//メイン027.
			STAGE_M028,		//メイン028.
			STAGE_M029,		//メイン029.
			STAGE_M030,		//メイン030.
			STAGE_M031,		//メイン031.
			STAGE_M032,		//メイン032.
			STAGE_M033,		//メイン033.
			STAGE_M034,		//メイン034.
			STAGE_M035,		//メイン035.
			STAGE_M036,		//メイン036.
			STAGE_M037,		//メイン037.
			STAGE_M038,		//メイン038.
			STAGE_M039,		//メイン039.
			STAGE_M040,		//メイン040.
			STAGE_M041,		//メイン041.
			STAGE_M042,		//メイン042.
			STAGE_M043,		//メイン043.
			STAGE_M044,		//メイン044.
			STAGE_M045,		//メイン045.
			STAGE_M046,		//メイン046.
			STAGE_M047,		//メイン047.
			STAGE_M048,		//メイン048.
			STAGE_M049,		//メイン049.
			STAGE_M050,		//メイン050.
			STAGE_M051,		//メイン051.
			STAGE_M052,		//メイン052.
			STAGE_M053,		//メイン053.
			STAGE_M054,		//メイン054.
			STAGE_M055,		//メイン055.
			STAGE_M056,		//メイン056.
			STAGE_M057,		//メイン057.
			STAGE_M058,		//メイン058.
			STAGE_M059,		//メイン059.
			STAGE_M060,		//メイン060.
			STAGE_M061,		//メイン061.
			STAGE_M062,		//メイン062.
			STAGE_M063,		//メイン063.
			STAGE_M064,		//メイン064.
			STAGE_M065,		//メイン065.
			STAGE_M066,		//メイン066.
			STAGE_M067,		//メイン067.
			STAGE_M068,		//メイン068.
			STAGE_M069,		//メイン069.
			STAGE_M070,		//メイン070.
			STAGE_M071,		//メイン071.
			STAGE_M072,		//メイン072.
			STAGE_M073,		//メイン073.
			STAGE_M074,		//メイン074.
			STAGE_M075,		//メイン075.
			STAGE_M076,		//メイン076.
			STAGE_M077,		//メイン077.
			STAGE_M078,		//メイン078.
			STAGE_M079,		//メイン079.
			STAGE_M080,		//メイン080.
			STAGE_M081,		//メイン081.
			STAGE_M082,		//メイン082.
			STAGE_M083,		//メイン083.
			STAGE_M084,		//メイン084.
			STAGE_M085,		//メイン085.
			STAGE_M086,		//メイン086.
			STAGE_M087,		//メイン087.
			STAGE_M088,		//メイン088.
			STAGE_M089,		//メイン089.
			STAGE_M090,		//メイン090.
			STAGE_M091,		//メイン091.
			STAGE_M092,		//メイン092.
			STAGE_M093,		//メイン093.
			STAGE_M094,		//メイン094.
			STAGE_M095,		//メイン095.
			STAGE_M096,		//メイン096.
			STAGE_M097,		//メイン097.
			STAGE_M098,		//メイン098.
			STAGE_M099,		//メイン099.
			STAGE_M100,		//メイン100.
			STAGE_M020A,		//分岐020A.
			STAGE_M040A,		//分岐040A.
			STAGE_M060A,		//分岐060A.
			STAGE_M080A,		//分岐080A.
			STAGE_M100A,		//分岐100A.
			STAGE_T001,		//プロローグ.
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"STAGE_ID_NULL",
			"STAGE_M001",
			"STAGE_M002",
			"STAGE_M003",
			"STAGE_M004",
			"STAGE_M005",
			"STAGE_M006",
			"STAGE_M007",
			"STAGE_M008",
			"STAGE_M009",
			"STAGE_M010",
			"STAGE_M011",
			"STAGE_M012",
			"STAGE_M013",
			"STAGE_M014",
			"STAGE_M015",
			"STAGE_M016",
			"STAGE_M017",
			"STAGE_M018",
			"STAGE_M019",
			"STAGE_M020",
			"STAGE_M021",
			"STAGE_M022",
			"STAGE_M023",
			"STAGE_M024",
			"STAGE_M025",
			"STAGE_M026",
			"STAGE_M027",
			"STAGE_M028",
			"STAGE_M029",
			"STAGE_M030",
			"STAGE_M031",
			"STAGE_M032",
			"STAGE_M033",
			"STAGE_M034",
			"STAGE_M035",
			"STAGE_M036",
			"STAGE_M037",
			"STAGE_M038",
			"STAGE_M039",
			"STAGE_M040",
			"STAGE_M041",
			"STAGE_M042",
			"STAGE_M043",
			"STAGE_M044",
			"STAGE_M045",
			"STAGE_M046",
			"STAGE_M047",
			"STAGE_M048",
			"STAGE_M049",
			"STAGE_M050",
			"STAGE_M051",
			"STAGE_M052",
			"STAGE_M053",
			"STAGE_M054",
			"STAGE_M055",
			"STAGE_M056",
			"STAGE_M057",
			"STAGE_M058",
			"STAGE_M059",
			"STAGE_M060",
			"STAGE_M061",
			"STAGE_M062",
			"STAGE_M063",
			"STAGE_M064",
			"STAGE_M065",
			"STAGE_M066",
			"STAGE_M067",
			"STAGE_M068",
			"STAGE_M069",
			"STAGE_M070",
			"STAGE_M071",
			"STAGE_M072",
			"STAGE_M073",
			"STAGE_M074",
			"STAGE_M075",
			"STAGE_M076",
			"STAGE_M077",
			"STAGE_M078",
			"STAGE_M079",
			"STAGE_M080",
			"STAGE_M081",
			"STAGE_M082",
			"STAGE_M083",
			"STAGE_M084",
			"STAGE_M085",
			"STAGE_M086",
			"STAGE_M087",
			"STAGE_M088",
			"STAGE_M089",
			"STAGE_M090",
			"STAGE_M091",
			"STAGE_M092",
			"STAGE_M093",
			"STAGE_M094",
			"STAGE_M095",
			"STAGE_M096",
			"STAGE_M097",
			"STAGE_M098",
			"STAGE_M099",
			"STAGE_M100",
			"STAGE_M020A",
			"STAGE_M040A",
			"STAGE_M060A",
			"STAGE_M080A",
			"STAGE_M100A",
			"STAGE_T001",
		};

		/// <summary>
		/// Numbers shown in the map's number window, e.g. STAGE_M021 shows "21" and STAGE_M020A "20A".
		/// </summary>
		public static readonly string[] IDX_TO_NUMBER_TBL = new string[] {
			"0",
			"1",
			"2",
			"3",
			"4",
			"5",
			"6",
			"7",
			"8",
			"9",
			"10",
			"11",
			"12",
			"13",
			"14",
			"15",
			"16",
			"17",
			"18",
			"19",
			"20",
			"21",
			"22",
			"23",
			"24",
			"25",
			"26",
			"27",
			"28",
			"29",
			"30",
			"31",
			"32",
			"33",
			"34",
			"35",
			"36",
			"37",
			"38",
			"39",
			"40",
			"41",
			"42",
			"43",
			"44",
			"45",
			"46",
			"47",
			"48",
			"49",
			"50",
			"51",
			"52",
			"53",
			"54",
			"55",
			"56",
			"57",
			"58",
			"59",
			"60",
			"61",
			"62",
			"63",
			"64",
			"65",
			"66",
			"67",
			"68",
			"69",
			"70",
			"71",
			"72",
			"73",
			"74",
			"75",
			"76",
			"77",
			"78",
			"79",
			"80",
			"81",
			"82",
			"83",
			"84",
			"85",
			"86",
			"87",
			"88",
			"89",
			"90",
			"91",
			"92",
			"93",
			"94",
			"95",
			"96",
			"97",
			"98",
			"99",
			"100",
			"20A",
			"40A",
			"60A",
			"80A",
			"100A",
			"T1",
		};

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }
		public static int    ID_TO_IDX ( ID _id ) { return NAME_TO_IDX( ID_TO_NAME ( _id ) ); }

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		/// <summary>
		/// Server and table strings come through here; a null, unknown or numeric name gives STAGE_ID_NULL.
		/// </summary>
		public static ID NAME_TO_ID( string _name ) {
			return ( 0 <= NAME_TO_IDX( _name ) ) ? SolviVik.EnumUtil.NameToEnum<ID>( _name, ID.STAGE_ID_NULL ) : ID.STAGE_ID_NULL;
		}

		public static string IDX_TO_NUMBER( int _idx ) {
			return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NUMBER_TBL.Length ) ) ? ( IDX_TO_NUMBER_TBL[_idx] ) : ( null );
		}
		public static string ID_TO_NUMBER( ID _id ) { return IDX_TO_NUMBER( ID_TO_IDX( _id ) ); }
	}
}
