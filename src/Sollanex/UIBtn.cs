/*
 * Narrows the static current clicked button to UIBtn, else null.
 */
namespace Sollanex {
    using SolviVik;
    using UnityEngine;

    public class UIBtn : UIBtnBase {
        public static new UIBtn current { get { return currentOnClick_ as UIBtn; } }

    }
}
