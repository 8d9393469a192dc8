/* ------------------------------------------------------------------------- */
// CardCategoryType
/* ------------------------------------------------------------------------- */
using System;
using SolviVik;

namespace Sollanex
{
    // =========================== //
    // CardCategoryType Class. //
    // =========================== //
    public static class CardCategoryType
    {
        /// <summary>
        /// CardCategoryType converts between the category enum, its member names and row positions
        /// in IDX_TO_NAME_TBL. IDs reach indexes only through their names, and failed lookups give
        /// -1, null or CATE_NULL.
        /// </summary>
        public enum ID
        {
            CATE_NULL, // NULL.
            CATE_HUMAN, // "Human".
            CATE_SPIRIT, // "Spirit".
            CATE_BEAST, // "Beast".
            CATE_GOD, // "God".
            CATE_DEVIL, // "Devil".
            CATE_MATERIAL, // "Material".
            CATE_MAX, // Max.
        };
        
        /// <summary>
        /// Row order defines the index, and each entry must match a member name exactly, for
        /// example "CATE_GOD" at row 4.
        /// </summary>
        public static readonly string[] IDX_TO_NAME_TBL = new string[]
        {
            "CATE_NULL", // NULL.
            "CATE_HUMAN", // "Human".
            "CATE_SPIRIT", // "Spirit".
            "CATE_BEAST", // "Beast".
            "CATE_GOD", // "God".
            "CATE_DEVIL", // "Devil".
            "CATE_MATERIAL", // "Material".
            "CATE_MAX", // Max.
        };
        
        public static string ID_TO_NAME(ID _id)
        {
            return ((_id).ToString());
        }
        public static int ID_TO_IDX(ID _id)
        {
            return (NAME_TO_IDX(ID_TO_NAME(_id)));
        }

        public static int NAME_TO_IDX(string _name)
        {
            return (Array.IndexOf(IDX_TO_NAME_TBL, _name));
        }
        /// <summary>
        /// A null or unknown name never reaches EnumUtil and becomes CATE_NULL.
        /// </summary>
        public static ID NAME_TO_ID(string _name)
        {
            int idx = NAME_TO_IDX(_name);
            return (0 <= idx) ? (EnumUtil.NameToEnum(_name, ID.CATE_NULL)) : (ID.CATE_NULL); // Default.
        }

        public static string IDX_TO_NAME(int _idx)
        {
            return ((0 <= _idx) && (_idx < IDX_TO_NAME_TBL.Length)) ? (IDX_TO_NAME_TBL[_idx]) : (null);
        }
        public static ID IDX_TO_ID(int _idx)
        {
            // 7 gives "CATE_MAX", while 8 gives null and then CATE_NULL.
            return (NAME_TO_ID(IDX_TO_NAME(_idx)));
        }
    };
}
