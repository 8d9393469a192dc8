using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	public class LockCardReceiver : BaseReceiver
	{
		// Constractors
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public LockCardReceiver() : base() {}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_response">Response.</param>
		public LockCardReceiver(Dictionary<string, object> _response) : base(_response) {}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_error">Error.</param>
		public LockCardReceiver(ErrorID.ID _error) : base(_error) {}

		// Callbacks
		public override bool HandleError ()
		{
			if (!isError) return true;

			bool isHandled = false;

			switch (error) {
			// Every error goes to base handling; false is returned regardless.
			default:
				base.HandleError();
				break;
			}

			return isHandled;
		}

		/// <summary>
		/// Nothing from a successful reply is kept.
		/// </summary>
		protected override void Parse(Dictionary<string, object> _response)
		{
			string str = string.Empty;
			foreach (var pair in _response)
			{
				str += pair.Key + " : " + pair.Value + "\n";
			}
		}
	}
}
