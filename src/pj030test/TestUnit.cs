/*
 * Pairs a button label with the parameterless delegate that NetworkTest invokes when the button is
 * clicked.
 */
using UnityEngine;

namespace pj030test {
	class TestUnit {

		public delegate void ButtonDelegate();

		string text_;
		ButtonDelegate delegate_;

		public TestUnit(string _text, ButtonDelegate _del) {
			text_ = _text;
			delegate_ = _del;
		}
		public string text {
			get {return text_;}
		}

		public ButtonDelegate del {
			get {return delegate_;}
		}
	}
}
