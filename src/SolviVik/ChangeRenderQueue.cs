/*
 * Every frame, moves each material on this object's renderer to the configured queue, or to 100
 * above it, depending on whether that material's queue started below 3000.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolviVik {
public class ChangeRenderQueue : MonoBehaviour {
    [SerializeField]
    private int renderQueue_ = 3200;

    private readonly Dictionary<Material, bool> originalBelow3000_ = new Dictionary<Material, bool>();

	// Use this for initialization
	void Start () {
        UpdateRenderQueue();
	}

    // Update is called once per frame
    void Update() {
        UpdateRenderQueue();
    }

    void UpdateRenderQueue() {
        // 準備できたRendererの要素全てにオーバーライド
        for( int _slotIndex = 0; _slotIndex < renderer.materials.Length; ++_slotIndex ) {
            Material _material = renderer.materials[ _slotIndex ];

            bool _below;
            // The first reading is cached so the choice is stable: a material at 2000 moves to
            // 3200 and stays there, while rereading it would see 3200, not below 3000, and push it
            // to 3300.
            if( !originalBelow3000_.TryGetValue( _material, out _below ) ) {
                _below = 3000 > _material.renderQueue;
                originalBelow3000_[ _material ] = _below;
            }
            if( _below ) _material.renderQueue = renderQueue_;
            else _material.renderQueue = renderQueue_ + 100;

        }
    }

}

}
