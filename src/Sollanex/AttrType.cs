/* ------------------------------------------------------------------------- */
// AttrType
/* ------------------------------------------------------------------------- */
using System;
using SolviVik;

namespace Sollanex
{
    // =============== //
    // AttrType Class. //
    // =============== //
    public static class AttrType
    {
        /// <summary>
        /// AttrType is a static lookup class for the attribute kinds NULL, Fire, Water, Wood,
        /// Light, Dark and MAX, built from seven-row tables that all share one row order. Every
        /// conversion goes through a row index. An ID becomes its member name through ToString,
        /// that name is located in IDX_TO_NAME_TBL, and that position selects the same row in every
        /// other table. Reverse lookups run Array.IndexOf over a single table, so they return the
        /// first matching row, or -1 when nothing matches, which the index getters turn into null
        /// and IDX_TO_ID turns into ATTR_NULL. The object tables hold boxed numbers with null in
        /// unused rows, and each has _IMP variants that pass the looked-up value to
        /// ImpOperator.Cast.
        /// </summary>
        public enum ID
        {
            /// <summary>
            /// Row 0 and the fallback. NAME_TO_ID returns it for any name missing from
            /// IDX_TO_NAME_TBL, so IDX_TO_ID and every X_TO_ID that finds no match end here too: -1
            /// becomes null, then no name, then ATTR_NULL.
            /// </summary>
            ATTR_NULL, // NULL.
            /// <summary>
            /// Rows 1 to 5 are the five attributes. ID_TO_IDX finds each one by its member name, so
            /// ATTR_FIRE gives 1 because "ATTR_FIRE" sits at position 1 of IDX_TO_NAME_TBL, not
            /// because its enum value is 1.
            /// </summary>
            ATTR_FIRE, // "Fire".
            ATTR_WATER, // "Water".
            ATTR_WOOD, // "Wood".
            ATTR_LIGHT, // "Light".
            ATTR_DARK, // "Dark".
            /// <summary>
            /// Row 6 exists in every table. It holds "ATTR_MAX" in the name table, "" in the two
            /// other string tables and null in every object table, so looking up through it yields
            /// empty or null data rather than an exception.
            /// </summary>
            ATTR_MAX, // Max.
        };
        
        /// <summary>
        /// This table links IDs to rows, and its order fixes the row order of every other table.
        /// Each entry must spell an enum member exactly, because ID_TO_IDX matches ToString output
        /// against it with case-sensitive equality. A member missing here gets index -1 and null
        /// from every getter.
        /// </summary>
        public static readonly string[] IDX_TO_NAME_TBL = new string[]
        {
            "ATTR_NULL", // NULL.
            "ATTR_FIRE", // "Fire".
            "ATTR_WATER", // "Water".
            "ATTR_WOOD", // "Wood".
            "ATTR_LIGHT", // "Light".
            "ATTR_DARK", // "Dark".
            "ATTR_MAX", // Max.
        };

        /// <summary>
        /// The lookups in this file index this table by the same index as the enum. The empty
        /// strings at 0 and 6 make ATTRNAME_TO_IDX("") return 0, since IndexOf stops at the first
        /// match.
        /// </summary>
        public static readonly string[] IDX_TO_ATTRNAME_TBL = new string[]
        {
            "", // NULL.
            "MSG_ID_SYS_CARD_STAT_ELM_FIRE", // "Fire".
            "MSG_ID_SYS_CARD_STAT_ELM_WATER", // "Water".
            "MSG_ID_SYS_CARD_STAT_ELM_WOOD", // "Wood".
            "MSG_ID_SYS_CARD_STAT_ELM_LIGHT", // "Light".
            "MSG_ID_SYS_CARD_STAT_ELM_DARK", // "Dark".
            "", // Max.
        };

        /// <summary>
        /// Rows 0 and 1 both hold "element_fire", so ID_TO_ICONPH returns that value for ATTR_NULL
        /// as well as for ATTR_FIRE. Row 6 is "".
        /// </summary>
        public static readonly string[] IDX_TO_ICONPH_TBL = new string[]
        {
            "element_fire", // NULL.
            "element_fire", // "Fire".
            "element_water", // "Water".
            "element_wood", // "Wood".
            "element_light", // "Light".
            "element_dark", // "Dark".
            "", // Max.
        };

        /// <summary>
        /// Holds boxed ints, with null at rows 0 and 6. Across the ATKFIRE, ATKWATER and ATKWOOD
        /// tables, the Fire, Water and Wood rows each hold 100 in the table of their own name and
        /// 50 and 200 in the other two. The Light and Dark rows hold 100 in all three tables.
        /// </summary>
        public static readonly object[] IDX_TO_ATKFIRE_TBL = new object[]
        {
            null, // NULL.
            100, // "Fire".
            200, // "Water".
            50, // "Wood".
            100, // "Light".
            100, // "Dark".
            null, // Max.
        };

        public static readonly object[] IDX_TO_ATKWATER_TBL = new object[]
        {
            null, // NULL.
            50, // "Fire".
            100, // "Water".
            200, // "Wood".
            100, // "Light".
            100, // "Dark".
            null, // Max.
        };

        public static readonly object[] IDX_TO_ATKWOOD_TBL = new object[]
        {
            null, // NULL.
            200, // "Fire".
            50, // "Water".
            100, // "Wood".
            100, // "Light".
            100, // "Dark".
            null, // Max.
        };

        /// <summary>
        /// In the ATKLIGHT and ATKDARK tables every real row is 100 except a single 200, which is
        /// the Dark row here and the Light row in ATKDARK.
        /// </summary>
        public static readonly object[] IDX_TO_ATKLIGHT_TBL = new object[]
        {
            null, // NULL.
            100, // "Fire".
            100, // "Water".
            100, // "Wood".
            100, // "Light".
            200, // "Dark".
            null, // Max.
        };

        public static readonly object[] IDX_TO_ATKDARK_TBL = new object[]
        {
            null, // NULL.
            100, // "Fire".
            100, // "Water".
            100, // "Wood".
            200, // "Light".
            100, // "Dark".
            null, // Max.
        };

        /// <summary>
        /// The R, G and B tables hold values from 0 to 255, with 255 in row 0 of all three and null
        /// in row 6. For example, ATTR_WATER reads 85, 240 and 244 across R, G and B.
        /// </summary>
        public static readonly object[] IDX_TO_R_TBL = new object[]
        {
            255, // NULL.
            245, // "Fire".
            85, // "Water".
            105, // "Wood".
            247, // "Light".
            173, // "Dark".
            null, // Max.
        };

        public static readonly object[] IDX_TO_G_TBL = new object[]
        {
            255, // NULL.
            47, // "Fire".
            240, // "Water".
            235, // "Wood".
            234, // "Light".
            85, // "Dark".
            null, // Max.
        };

        public static readonly object[] IDX_TO_B_TBL = new object[]
        {
            255, // NULL.
            24, // "Fire".
            244, // "Water".
            95, // "Wood".
            83, // "Light".
            244, // "Dark".
            null, // Max.
        };

        /// <summary>
        /// In each ADDTHIN table row 0 is 255. Here rows 1, 4 and 5 also hold 255, so
        /// ADDTHINR_TO_IDX(255) stops at 0, and ADDTHINR_TO_ID(255) gives ATTR_NULL.
        /// </summary>
        public static readonly object[] IDX_TO_ADDTHINR_TBL = new object[]
        {
            255, // NULL.
            255, // "Fire".
            0, // "Water".
            70, // "Wood".
            255, // "Light".
            255, // "Dark".
            null, // Max.
        };

        public static readonly object[] IDX_TO_ADDTHING_TBL = new object[]
        {
            255, // NULL.
            150, // "Fire".
            110, // "Water".
            70, // "Wood".
            255, // "Light".
            130, // "Dark".
            null, // Max.
        };

        public static readonly object[] IDX_TO_ADDTHINB_TBL = new object[]
        {
            255, // NULL.
            150, // "Fire".
            255, // "Water".
            255, // "Wood".
            110, // "Light".
            255, // "Dark".
            null, // Max.
        };

        /// <summary>
        /// The ADDTHICK tables have the same layout. Their real rows hold only 0, 130 or 255, and
        /// row 0 is 255 in each.
        /// </summary>
        public static readonly object[] IDX_TO_ADDTHICKR_TBL = new object[]
        {
            255, // NULL.
            255, // "Fire".
            0, // "Water".
            0, // "Wood".
            255, // "Light".
            130, // "Dark".
            null, // Max.
        };

        public static readonly object[] IDX_TO_ADDTHICKG_TBL = new object[]
        {
            255, // NULL.
            0, // "Fire".
            0, // "Water".
            255, // "Wood".
            255, // "Light".
            0, // "Dark".
            null, // Max.
        };

        public static readonly object[] IDX_TO_ADDTHICKB_TBL = new object[]
        {
            255, // NULL.
            0, // "Fire".
            255, // "Water".
            0, // "Wood".
            0, // "Light".
            255, // "Dark".
            null, // Max.
        };
        
        /// <summary>
        /// For a defined value, enum ToString gives the member name, such as "ATTR_DARK". For an
        /// integer cast outside the enum it gives the number as text, such as "9", which matches no
        /// row.
        /// </summary>
        public static string ID_TO_NAME(ID _id)
        {
            return ((_id).ToString());
        }
        /// <summary>
        /// The index comes from the name's position in IDX_TO_NAME_TBL, not from the enum's numeric
        /// value: ATTR_WOOD becomes "ATTR_WOOD", which becomes 3. An undefined ID yields -1.
        /// </summary>
        public static int ID_TO_IDX(ID _id)
        {
            return (NAME_TO_IDX(ID_TO_NAME(_id)));
        }

        /// <summary>
        /// Array.IndexOf compares case-sensitively and returns the first match. It returns -1 for
        /// an unknown name and for null, because the table holds no null.
        /// </summary>
        public static int NAME_TO_IDX(string _name)
        {
            return (Array.IndexOf(IDX_TO_NAME_TBL, _name));
        }
        /// <summary>
        /// The table check comes first, so only names listed in IDX_TO_NAME_TBL reach
        /// EnumUtil.NameToEnum. Any other name, including null, becomes ATTR_NULL.
        /// </summary>
        public static ID NAME_TO_ID(string _name)
        {
            int idx = NAME_TO_IDX(_name);
            return (0 <= idx) ? (EnumUtil.NameToEnum(_name, ID.ATTR_NULL)) : (ID.ATTR_NULL); // Default.
        }

        /// <summary>
        /// The bounds check turns -1 and other out-of-range values into null rather than an
        /// exception, which lets chained lookups such as IDX_TO_ID fall through to ATTR_NULL.
        /// </summary>
        public static string IDX_TO_NAME(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_NAME_TBL.Length)) ? (IDX_TO_NAME_TBL[_idx]) : (null);
        }
        /// <summary>
        /// This goes through the name: 4 gives "ATTR_LIGHT" and then ATTR_LIGHT, while 7 gives null
        /// and then ATTR_NULL.
        /// </summary>
        public static ID IDX_TO_ID(int _idx)
        {
            return (NAME_TO_ID(IDX_TO_NAME(_idx)));
        }

        /// <summary>
        /// Returns "" for rows 0 and 6, and null outside 0 to 6.
        /// </summary>
        public static string IDX_TO_ATTRNAME(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ATTRNAME_TBL.Length)) ? (IDX_TO_ATTRNAME_TBL[_idx]) : (null);
        }
        /// <summary>
        /// ATTR_FIRE gives 1 and then "MSG_ID_SYS_CARD_STAT_ELM_FIRE". An undefined ID gives -1 and
        /// then null.
        /// </summary>
        public static string ID_TO_ATTRNAME(ID _id)
        {
            return (IDX_TO_ATTRNAME(ID_TO_IDX(_id)));
        }
        /// <summary>
        /// An unknown name gives -1 and then null.
        /// </summary>
        public static string NAME_TO_ATTRNAME(string _name)
        {
            return (IDX_TO_ATTRNAME(NAME_TO_IDX(_name)));
        }
        /// <summary>
        /// Matching is exact and case-sensitive. An unknown key or null gives -1.
        /// </summary>
        public static int ATTRNAME_TO_IDX(string _attrname)
        {
            return (System.Array.IndexOf(IDX_TO_ATTRNAME_TBL, _attrname));
        }
        /// <summary>
        /// "MSG_ID_SYS_CARD_STAT_ELM_WATER" gives 2, then "ATTR_WATER", then ATTR_WATER. An unknown
        /// key gives -1 and ends at ATTR_NULL.
        /// </summary>
        public static ID ATTRNAME_TO_ID(string _attrname)
        {
            return (IDX_TO_ID(ATTRNAME_TO_IDX(_attrname)));
        }
        /// <summary>
        /// An unknown key gives null, because IDX_TO_NAME rejects -1.
        /// </summary>
        public static string ATTRNAME_TO_NAME(string _attrname)
        {
            return (IDX_TO_NAME(ATTRNAME_TO_IDX(_attrname)));
        }

        /// <summary>
        /// Returns "" for row 6 and null outside 0 to 6.
        /// </summary>
        public static string IDX_TO_ICONPH(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ICONPH_TBL.Length)) ? (IDX_TO_ICONPH_TBL[_idx]) : (null);
        }
        public static string ID_TO_ICONPH(ID _id)
        {
            return (IDX_TO_ICONPH(ID_TO_IDX(_id)));
        }
        public static string NAME_TO_ICONPH(string _name)
        {
            return (IDX_TO_ICONPH(NAME_TO_IDX(_name)));
        }
        /// <summary>
        /// "element_fire" gives 0, not 1, because IndexOf stops at the first row. "element_dark"
        /// gives 5.
        /// </summary>
        public static int ICONPH_TO_IDX(string _iconph)
        {
            return (System.Array.IndexOf(IDX_TO_ICONPH_TBL, _iconph));
        }
        /// <summary>
        /// So ICONPH_TO_ID("element_fire") returns ATTR_NULL, and ICONPH_TO_NAME gives "ATTR_NULL"
        /// for the same value.
        /// </summary>
        public static ID ICONPH_TO_ID(string _iconph)
        {
            return (IDX_TO_ID(ICONPH_TO_IDX(_iconph)));
        }
        public static string ICONPH_TO_NAME(string _iconph)
        {
            return (IDX_TO_NAME(ICONPH_TO_IDX(_iconph)));
        }

        /// <summary>
        /// Returns the boxed int, or null for rows 0 and 6 and for any index outside 0 to 6, so
        /// callers must check for null before unboxing.
        /// </summary>
        public static object IDX_TO_ATKFIRE(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ATKFIRE_TBL.Length)) ? (IDX_TO_ATKFIRE_TBL[_idx]) : (null);
        }
        /// <summary>
        /// Does the same lookup as IDX_TO_ATKFIRE and passes the result to ImpOperator.Cast. Null
        /// rows reach Cast unchanged.
        /// </summary>
        public static ImpOperator IDX_TO_ATKFIRE_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ATKFIRE(_idx)));
        }
        /// <summary>
        /// ATTR_WOOD gives 3, which gives 50.
        /// </summary>
        public static object ID_TO_ATKFIRE(ID _id)
        {
            return (IDX_TO_ATKFIRE(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ATKFIRE_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ATKFIRE(_id)));
        }
        /// <summary>
        /// An unknown name gives -1 and then null.
        /// </summary>
        public static object NAME_TO_ATKFIRE(string _name)
        {
            return (IDX_TO_ATKFIRE(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ATKFIRE_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ATKFIRE(_name)));
        }
        /// <summary>
        /// Array.IndexOf on object[] compares with Equals, so a boxed int 200 matches row 2, but a
        /// long or a double 200 does not, because Int32.Equals requires an Int32. Duplicates
        /// resolve to the first row, so 100 gives 1 and null gives 0.
        /// </summary>
        public static int ATKFIRE_TO_IDX(object _atkfire)
        {
            return (System.Array.IndexOf(IDX_TO_ATKFIRE_TBL, _atkfire));
        }
        /// <summary>
        /// ATKFIRE_TO_ID(100) is ATTR_FIRE even though Light and Dark also hold 100. A value absent
        /// from the table, such as 75, gives ATTR_NULL.
        /// </summary>
        public static ID ATKFIRE_TO_ID(object _atkfire)
        {
            return (IDX_TO_ID(ATKFIRE_TO_IDX(_atkfire)));
        }
        public static string ATKFIRE_TO_NAME(object _atkfire)
        {
            return (IDX_TO_NAME(ATKFIRE_TO_IDX(_atkfire)));
        }

        public static object IDX_TO_ATKWATER(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ATKWATER_TBL.Length)) ? (IDX_TO_ATKWATER_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_ATKWATER_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ATKWATER(_idx)));
        }
        public static object ID_TO_ATKWATER(ID _id)
        {
            // ATTR_FIRE gives 1, which gives 50.
            return (IDX_TO_ATKWATER(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ATKWATER_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ATKWATER(_id)));
        }
        public static object NAME_TO_ATKWATER(string _name)
        {
            return (IDX_TO_ATKWATER(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ATKWATER_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ATKWATER(_name)));
        }
        /// <summary>
        /// 100 gives 2, the first 100 in the table, even though Light and Dark hold 100 as well.
        /// 200 gives 3 and 50 gives 1.
        /// </summary>
        public static int ATKWATER_TO_IDX(object _atkwater)
        {
            return (System.Array.IndexOf(IDX_TO_ATKWATER_TBL, _atkwater));
        }
        public static ID ATKWATER_TO_ID(object _atkwater)
        {
            return (IDX_TO_ID(ATKWATER_TO_IDX(_atkwater)));
        }
        public static string ATKWATER_TO_NAME(object _atkwater)
        {
            return (IDX_TO_NAME(ATKWATER_TO_IDX(_atkwater)));
        }

        public static object IDX_TO_ATKWOOD(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ATKWOOD_TBL.Length)) ? (IDX_TO_ATKWOOD_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_ATKWOOD_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ATKWOOD(_idx)));
        }
        public static object ID_TO_ATKWOOD(ID _id)
        {
            // ATTR_WATER gives 2, which gives 50.
            return (IDX_TO_ATKWOOD(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ATKWOOD_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ATKWOOD(_id)));
        }
        public static object NAME_TO_ATKWOOD(string _name)
        {
            return (IDX_TO_ATKWOOD(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ATKWOOD_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ATKWOOD(_name)));
        }
        /// <summary>
        /// 200 gives 1, 50 gives 2, and 100 gives 3, the first of the three rows holding 100.
        /// </summary>
        public static int ATKWOOD_TO_IDX(object _atkwood)
        {
            return (System.Array.IndexOf(IDX_TO_ATKWOOD_TBL, _atkwood));
        }
        public static ID ATKWOOD_TO_ID(object _atkwood)
        {
            return (IDX_TO_ID(ATKWOOD_TO_IDX(_atkwood)));
        }
        public static string ATKWOOD_TO_NAME(object _atkwood)
        {
            return (IDX_TO_NAME(ATKWOOD_TO_IDX(_atkwood)));
        }

        public static object IDX_TO_ATKLIGHT(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ATKLIGHT_TBL.Length)) ? (IDX_TO_ATKLIGHT_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_ATKLIGHT_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ATKLIGHT(_idx)));
        }
        public static object ID_TO_ATKLIGHT(ID _id)
        {
            // ATTR_DARK gives 5, which gives 200.
            return (IDX_TO_ATKLIGHT(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ATKLIGHT_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ATKLIGHT(_id)));
        }
        public static object NAME_TO_ATKLIGHT(string _name)
        {
            return (IDX_TO_ATKLIGHT(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ATKLIGHT_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ATKLIGHT(_name)));
        }
        /// <summary>
        /// 200 gives 5, 100 gives 1, and null gives 0, so no value leads back to Water, Wood or
        /// Light.
        /// </summary>
        public static int ATKLIGHT_TO_IDX(object _atklight)
        {
            return (System.Array.IndexOf(IDX_TO_ATKLIGHT_TBL, _atklight));
        }
        public static ID ATKLIGHT_TO_ID(object _atklight)
        {
            return (IDX_TO_ID(ATKLIGHT_TO_IDX(_atklight)));
        }
        public static string ATKLIGHT_TO_NAME(object _atklight)
        {
            return (IDX_TO_NAME(ATKLIGHT_TO_IDX(_atklight)));
        }

        public static object IDX_TO_ATKDARK(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ATKDARK_TBL.Length)) ? (IDX_TO_ATKDARK_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_ATKDARK_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ATKDARK(_idx)));
        }
        public static object ID_TO_ATKDARK(ID _id)
        {
            return (IDX_TO_ATKDARK(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ATKDARK_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ATKDARK(_id)));
        }
        public static object NAME_TO_ATKDARK(string _name)
        {
            return (IDX_TO_ATKDARK(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ATKDARK_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ATKDARK(_name)));
        }
        /// <summary>
        /// 200 gives 4, 100 gives 1, and null gives 0.
        /// </summary>
        public static int ATKDARK_TO_IDX(object _atkdark)
        {
            return (System.Array.IndexOf(IDX_TO_ATKDARK_TBL, _atkdark));
        }
        /// <summary>
        /// ATKDARK_TO_ID(200) is ATTR_LIGHT.
        /// </summary>
        public static ID ATKDARK_TO_ID(object _atkdark)
        {
            return (IDX_TO_ID(ATKDARK_TO_IDX(_atkdark)));
        }
        public static string ATKDARK_TO_NAME(object _atkdark)
        {
            return (IDX_TO_NAME(ATKDARK_TO_IDX(_atkdark)));
        }

        public static object IDX_TO_R(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_R_TBL.Length)) ? (IDX_TO_R_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_R_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_R(_idx)));
        }
        /// <summary>
        /// ATTR_FIRE gives 1, which gives 245.
        /// </summary>
        public static object ID_TO_R(ID _id)
        {
            return (IDX_TO_R(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_R_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_R(_id)));
        }
        public static object NAME_TO_R(string _name)
        {
            return (IDX_TO_R(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_R_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_R(_name)));
        }
        /// <summary>
        /// The R values in rows 0 to 5 are all distinct, so each maps back to its own row, for
        /// example 105 gives 3. Null gives 6, the only null.
        /// </summary>
        public static int R_TO_IDX(object _r)
        {
            return (System.Array.IndexOf(IDX_TO_R_TBL, _r));
        }
        public static ID R_TO_ID(object _r)
        {
            return (IDX_TO_ID(R_TO_IDX(_r)));
        }
        /// <summary>
        /// R_TO_NAME(null) returns "ATTR_MAX", because row 6 is the only null.
        /// </summary>
        public static string R_TO_NAME(object _r)
        {
            return (IDX_TO_NAME(R_TO_IDX(_r)));
        }

        public static object IDX_TO_G(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_G_TBL.Length)) ? (IDX_TO_G_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_G_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_G(_idx)));
        }
        public static object ID_TO_G(ID _id)
        {
            return (IDX_TO_G(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_G_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_G(_id)));
        }
        public static object NAME_TO_G(string _name)
        {
            return (IDX_TO_G(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_G_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_G(_name)));
        }
        /// <summary>
        /// The G values in rows 0 to 5 are distinct, so 85 gives 5. An 85 from the R table belongs
        /// to row 2, so each channel table has to be searched on its own.
        /// </summary>
        public static int G_TO_IDX(object _g)
        {
            return (System.Array.IndexOf(IDX_TO_G_TBL, _g));
        }
        public static ID G_TO_ID(object _g)
        {
            return (IDX_TO_ID(G_TO_IDX(_g)));
        }
        public static string G_TO_NAME(object _g)
        {
            return (IDX_TO_NAME(G_TO_IDX(_g)));
        }

        public static object IDX_TO_B(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_B_TBL.Length)) ? (IDX_TO_B_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_B_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_B(_idx)));
        }
        public static object ID_TO_B(ID _id)
        {
            return (IDX_TO_B(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_B_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_B(_id)));
        }
        public static object NAME_TO_B(string _name)
        {
            return (IDX_TO_B(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_B_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_B(_name)));
        }
        /// <summary>
        /// 244 gives 2 even though Dark also holds 244, so B_TO_ID(244) is ATTR_WATER.
        /// </summary>
        public static int B_TO_IDX(object _b)
        {
            return (System.Array.IndexOf(IDX_TO_B_TBL, _b));
        }
        public static ID B_TO_ID(object _b)
        {
            return (IDX_TO_ID(B_TO_IDX(_b)));
        }
        public static string B_TO_NAME(object _b)
        {
            return (IDX_TO_NAME(B_TO_IDX(_b)));
        }

        public static object IDX_TO_ADDTHINR(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ADDTHINR_TBL.Length)) ? (IDX_TO_ADDTHINR_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_ADDTHINR_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ADDTHINR(_idx)));
        }
        public static object ID_TO_ADDTHINR(ID _id)
        {
            return (IDX_TO_ADDTHINR(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ADDTHINR_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ADDTHINR(_id)));
        }
        public static object NAME_TO_ADDTHINR(string _name)
        {
            return (IDX_TO_ADDTHINR(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ADDTHINR_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ADDTHINR(_name)));
        }
        /// <summary>
        /// 0 gives 2, 70 gives 3, and 255 gives 0.
        /// </summary>
        public static int ADDTHINR_TO_IDX(object _addthinr)
        {
            return (System.Array.IndexOf(IDX_TO_ADDTHINR_TBL, _addthinr));
        }
        public static ID ADDTHINR_TO_ID(object _addthinr)
        {
            return (IDX_TO_ID(ADDTHINR_TO_IDX(_addthinr)));
        }
        public static string ADDTHINR_TO_NAME(object _addthinr)
        {
            return (IDX_TO_NAME(ADDTHINR_TO_IDX(_addthinr)));
        }

        public static object IDX_TO_ADDTHING(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ADDTHING_TBL.Length)) ? (IDX_TO_ADDTHING_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_ADDTHING_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ADDTHING(_idx)));
        }
        public static object ID_TO_ADDTHING(ID _id)
        {
            return (IDX_TO_ADDTHING(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ADDTHING_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ADDTHING(_id)));
        }
        public static object NAME_TO_ADDTHING(string _name)
        {
            return (IDX_TO_ADDTHING(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ADDTHING_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ADDTHING(_name)));
        }
        /// <summary>
        /// 150 gives 1 and 110 gives 2, while 255 gives 0 even though Light holds 255 too.
        /// </summary>
        public static int ADDTHING_TO_IDX(object _addthing)
        {
            return (System.Array.IndexOf(IDX_TO_ADDTHING_TBL, _addthing));
        }
        public static ID ADDTHING_TO_ID(object _addthing)
        {
            return (IDX_TO_ID(ADDTHING_TO_IDX(_addthing)));
        }
        public static string ADDTHING_TO_NAME(object _addthing)
        {
            return (IDX_TO_NAME(ADDTHING_TO_IDX(_addthing)));
        }

        public static object IDX_TO_ADDTHINB(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ADDTHINB_TBL.Length)) ? (IDX_TO_ADDTHINB_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_ADDTHINB_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ADDTHINB(_idx)));
        }
        public static object ID_TO_ADDTHINB(ID _id)
        {
            return (IDX_TO_ADDTHINB(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ADDTHINB_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ADDTHINB(_id)));
        }
        public static object NAME_TO_ADDTHINB(string _name)
        {
            return (IDX_TO_ADDTHINB(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ADDTHINB_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ADDTHINB(_name)));
        }
        /// <summary>
        /// 255 gives 0. Only 150 and 110 lead back to a real attribute, rows 1 and 4.
        /// </summary>
        public static int ADDTHINB_TO_IDX(object _addthinb)
        {
            return (System.Array.IndexOf(IDX_TO_ADDTHINB_TBL, _addthinb));
        }
        public static ID ADDTHINB_TO_ID(object _addthinb)
        {
            return (IDX_TO_ID(ADDTHINB_TO_IDX(_addthinb)));
        }
        public static string ADDTHINB_TO_NAME(object _addthinb)
        {
            return (IDX_TO_NAME(ADDTHINB_TO_IDX(_addthinb)));
        }

        public static object IDX_TO_ADDTHICKR(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ADDTHICKR_TBL.Length)) ? (IDX_TO_ADDTHICKR_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_ADDTHICKR_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ADDTHICKR(_idx)));
        }
        public static object ID_TO_ADDTHICKR(ID _id)
        {
            return (IDX_TO_ADDTHICKR(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ADDTHICKR_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ADDTHICKR(_id)));
        }
        public static object NAME_TO_ADDTHICKR(string _name)
        {
            return (IDX_TO_ADDTHICKR(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ADDTHICKR_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ADDTHICKR(_name)));
        }
        /// <summary>
        /// 0 gives 2 and 130 gives 5, while 255 gives 0 even though Fire and Light also hold 255.
        /// </summary>
        public static int ADDTHICKR_TO_IDX(object _addthickr)
        {
            return (System.Array.IndexOf(IDX_TO_ADDTHICKR_TBL, _addthickr));
        }
        public static ID ADDTHICKR_TO_ID(object _addthickr)
        {
            return (IDX_TO_ID(ADDTHICKR_TO_IDX(_addthickr)));
        }
        public static string ADDTHICKR_TO_NAME(object _addthickr)
        {
            return (IDX_TO_NAME(ADDTHICKR_TO_IDX(_addthickr)));
        }

        public static object IDX_TO_ADDTHICKG(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ADDTHICKG_TBL.Length)) ? (IDX_TO_ADDTHICKG_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_ADDTHICKG_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ADDTHICKG(_idx)));
        }
        public static object ID_TO_ADDTHICKG(ID _id)
        {
            return (IDX_TO_ADDTHICKG(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ADDTHICKG_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ADDTHICKG(_id)));
        }
        public static object NAME_TO_ADDTHICKG(string _name)
        {
            return (IDX_TO_ADDTHICKG(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ADDTHICKG_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ADDTHICKG(_name)));
        }
        /// <summary>
        /// 0 gives 1 and 255 gives 0, so ADDTHICKG_TO_ID never reaches Water, Wood, Light or Dark.
        /// </summary>
        public static int ADDTHICKG_TO_IDX(object _addthickg)
        {
            return (System.Array.IndexOf(IDX_TO_ADDTHICKG_TBL, _addthickg));
        }
        public static ID ADDTHICKG_TO_ID(object _addthickg)
        {
            return (IDX_TO_ID(ADDTHICKG_TO_IDX(_addthickg)));
        }
        public static string ADDTHICKG_TO_NAME(object _addthickg)
        {
            return (IDX_TO_NAME(ADDTHICKG_TO_IDX(_addthickg)));
        }

        public static object IDX_TO_ADDTHICKB(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_ADDTHICKB_TBL.Length)) ? (IDX_TO_ADDTHICKB_TBL[_idx]) : (null);
        }
        public static ImpOperator IDX_TO_ADDTHICKB_IMP(int _idx)
        {
            return (ImpOperator.Cast(IDX_TO_ADDTHICKB(_idx)));
        }
        public static object ID_TO_ADDTHICKB(ID _id)
        {
            return (IDX_TO_ADDTHICKB(ID_TO_IDX(_id)));
        }
        public static ImpOperator ID_TO_ADDTHICKB_IMP(ID _id)
        {
            return (ImpOperator.Cast(ID_TO_ADDTHICKB(_id)));
        }
        public static object NAME_TO_ADDTHICKB(string _name)
        {
            return (IDX_TO_ADDTHICKB(NAME_TO_IDX(_name)));
        }
        public static ImpOperator NAME_TO_ADDTHICKB_IMP(string _name)
        {
            return (ImpOperator.Cast(NAME_TO_ADDTHICKB(_name)));
        }
        /// <summary>
        /// 0 gives 1, 255 gives 0, and null gives 6, so only rows 0, 1 and 6 can be reached from a
        /// value.
        /// </summary>
        public static int ADDTHICKB_TO_IDX(object _addthickb)
        {
            return (System.Array.IndexOf(IDX_TO_ADDTHICKB_TBL, _addthickb));
        }
        public static ID ADDTHICKB_TO_ID(object _addthickb)
        {
            return (IDX_TO_ID(ADDTHICKB_TO_IDX(_addthickb)));
        }
        /// <summary>
        /// ADDTHICKB_TO_NAME(255) is "ATTR_NULL".
        /// </summary>
        public static string ADDTHICKB_TO_NAME(object _addthickb)
        {
            return (IDX_TO_NAME(ADDTHICKB_TO_IDX(_addthickb)));
        }
    };
}
