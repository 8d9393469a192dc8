using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	public class NameUpdateReceiver : BaseReceiver
	{
		// Constractors
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public NameUpdateReceiver() : base() {}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_response">Response.</param>
		public NameUpdateReceiver(Dictionary<string, object> _response) : base(_response) {}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_error">Error.</param>
		public NameUpdateReceiver(ErrorID.ID _error) : base(_error) {}

		// Callbacks
		public override bool HandleError ()
		{
			if (!isError) return true;

			bool isHandled = false;

			switch (error) {

			// A rejected name is cleared and reported handled without any dialog opened here.
			case ErrorID.ID.ERR_ID_SVR_NAME_NG:
				isHandled = true;
				NetworkManager.RemoveError();
				break;

			default:
				isHandled = base.HandleError();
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
