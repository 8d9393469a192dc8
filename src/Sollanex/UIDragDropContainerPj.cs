/*
 * Drag-drop container that keeps the UIDragDropPj holder passed to Init; its Awake build step does
 * nothing.
 */
using UnityEngine;

namespace Sollanex
{
    public class UIDragDropContainerPj : UIDragDropContainer
    {
        UIDragDropPj uiDD_ = null;

        void Awake()
        {
            CreateUI();
        }

        public void Init(UIDragDropPj _uiDD)
        {
            uiDD_ = _uiDD;
        }

        void CreateUI()
        {

        }
    }
}
