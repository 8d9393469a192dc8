/*
 * Holds one test button's screen rectangle and the TestUnit it runs when clicked.
 */
using UnityEngine;

namespace pj030test {
	class TestButton {
		Rect rect_;
		TestUnit test_;
	
		public TestButton (Rect _rect, TestUnit _unit) {
			rect_ = _rect;
			test_ = _unit;
		}
		public Rect rect {
			get {return rect_;}
		}

		public TestUnit test {
			get {return test_;}
		}
	
	}
}
