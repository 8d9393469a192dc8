using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// Flag data.
    /// </summary>
    [System.Serializable]
    public class FlagParamData : ParamDataBase2< string >
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlagParamData"/> class.
        /// </summary>
        public FlagParamData()
        {
            Init();
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        public override void Init()
        {
            flagID = string.Empty;
            // Default bit 0 is also returned for unknown flags.
            bit = 0;
        }

        /// <summary>
        /// Json要素セット.
        /// </summary>
        /// <param name="_obj">Object.</param>
        public override void SetByObject(Dictionary<string, object> _obj)
        {
            // Init first, so a missing key leaves the default values and not values from an
            // earlier row.
            Init();
            flagID  = (string)_obj.SafeGetObjectValue("name");
            bit     = (int)_obj.SafeGetObjectValue("bit");
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <returns>The key.</returns>
        public override string GetKey()
        {
            return flagID;
        }


        /// <summary>
        /// NULL判定.
        /// </summary>
        /// <returns><c>true</c>, if null was ised, <c>false</c> otherwise.</returns>
        public override bool IsNull()
        {
            return string.IsNullOrEmpty(flagID);
        }

        /// <summary>
        /// フラグ文字列.
        /// </summary>
        /// <value>The flag identifier string.</value>
        public string flagID   
        { 
            private set; 
            get; 
        }

        /// <summary>
        /// フラグビット位置.
        /// </summary>
        /// <value>The bit.</value>
        public int bit   
        { 
            private set; 
            get; 
        }
    }
}
