/*
 * Attaches a CardWork to a GameObject so it can be read back.
 */
using UnityEngine;
using Sollanex;

public class CWAssessor : MonoBehaviour {
    public CardWork cardWork { get; set; }
}
