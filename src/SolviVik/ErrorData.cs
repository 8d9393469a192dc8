/*
 * Holds one error's category, command and numeric code, set only by the constructor;
 * ErrorManager.Init creates one per ErrorID value.
 */
namespace SolviVik {
	using UnityEngine;

	internal class ErrorData {
		public Sollanex.ErrorCategory.ID errorCate { get; private set; }
		public Sollanex.ErrorCommand.ID errorCmd { get; private set; }
		public int code { get; private set; }

		public ErrorData( Sollanex.ErrorCategory.ID _cate, Sollanex.ErrorCommand.ID _cmd, int _code ) {
			errorCate= _cate;
			errorCmd= _cmd;
			code= _code;
		}
	}
}
