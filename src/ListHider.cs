/*
 * Shows a list cell's "cardBundle" child while the cell's collider stays inside this trigger, and
 * hides it when the collider leaves.
 */
using UnityEngine;

public class ListHider : MonoBehaviour {

	void OnTriggerStay(Collider other) {
        Transform go = other.gameObject.transform;
        Transform buf = go.parent;
        Transform content = buf.parent;
        // Walks three parents up from the collider, so only cells whose great-grandparent is this
        // object are affected.
        Transform panel = content.parent;

		if ( this.transform == panel ){
            go.FindChild("cardBundle").gameObject.SetActive(true);
        }
    }

	void OnTriggerExit(Collider other) {
        Transform go = other.gameObject.transform;
        Transform buf = go.parent;
        Transform content = buf.parent;
        Transform panel = content.parent;

		if( this.transform == panel ){
            go.FindChild("cardBundle").gameObject.SetActive(false);
        }
	}
}
