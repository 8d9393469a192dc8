/*
 * Builds a two-state toggle from two prefabs instantiated as children, showing exactly one of them
 * at a time. CreateToggleBtn clears any earlier instances, creates both buttons and wires a click
 * handler on the off button only. Clicking the off button swaps which one is visible and runs the
 * onToggle listeners. ForceToggle and ForceToggleSet change visibility without notifying them.
 */
using System.Collections.Generic;
using SolviVik;
using UnityEngine;

namespace Sollanex
{
	public class UIMenuToggleBtn : MonoBehaviour
	{
		private UIBtn tOnBtn;
		private UIBtn tOffBtn;
		private GameObject toggleOnBtn;
		private GameObject toggleOffBtn;

		//Inspector
		[SerializeField]
		private GameObject toggleOnBtn_;
		[SerializeField]
		private GameObject toggleOffBtn_;
        private List<EventDelegate> onToggle_ = new List<EventDelegate>();

		public List<EventDelegate> onToggle
        {
            get { return onToggle_; }
        }

        public void Init()
        {
            // Clearing the list drops listeners added before CreateToggleBtn, so subscribe to
            // onToggle after creating the buttons.
            onToggle_.Clear();
            tOnBtn = null;
            tOffBtn = null;

            if (toggleOnBtn != null)
            {
                NGUITools.Destroy(toggleOnBtn);
                toggleOnBtn = null;
            }

            if (toggleOffBtn != null)
            {
                NGUITools.Destroy(toggleOffBtn);
                toggleOffBtn = null;
            }
        }

		public void CreateToggleBtn(string _toggleOnText, string _toggleOffText, bool _isToggleOn, EventDelegate.Callback _onToggle = null)
		{
            Init();

            toggleOnBtn = NGUITools.AddChild(gameObject, toggleOnBtn_);
            // The on button only gets its label text; it gets no UIBtn or click handler.
            toggleOnBtn.transform.SafeGetComponentInChildren<UILabel>().text = _toggleOnText;

			toggleOffBtn = NGUITools.AddChild(gameObject, toggleOffBtn_);
			tOffBtn = toggleOffBtn.transform.SafeFindChildren("btn").gameObject.AddMissingComponent<UIBtn>();
			tOffBtn.isEnableBtn = true;
			tOffBtn.SetText(_toggleOffText);
			EventDelegate.Remove(tOffBtn.onClick, OnToggle);
			EventDelegate.Add(tOffBtn.onClick, OnToggle);

			// The optional callback goes on the same onClick list as OnToggle, so one click runs
			// both.
			if (_onToggle != null)
			{
				EventDelegate.Remove(tOffBtn.onClick, _onToggle);
				EventDelegate.Add(tOffBtn.onClick, _onToggle);
			}
			
			toggleOnBtn.SetActive(_isToggleOn);
			toggleOffBtn.SetActive(!_isToggleOn);
		}

		private void OnToggle()
		{
			// The order matters. If on was hidden and off shown, on becomes shown, and off then
			// reads the updated on state and becomes hidden.
			toggleOnBtn.SetActive(toggleOffBtn.activeSelf);
			toggleOffBtn.SetActive(!toggleOnBtn.activeSelf);
			EventDelegate.Execute(onToggle_);
		}

		public void ForceToggle()
		{
			toggleOnBtn.SetActive(toggleOffBtn.activeSelf);
			toggleOffBtn.SetActive(!toggleOnBtn.activeSelf);
		}

		public void ForceToggleSet(bool _isToggleOn)
		{
			toggleOnBtn.SetActive(_isToggleOn);
			toggleOffBtn.SetActive(!_isToggleOn);
		}
    }
}
