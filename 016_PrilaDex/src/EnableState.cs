/*
 * Holds an on/off flag with a reason string; it starts enabled with an empty reason, and setting
 * Enable to true clears the reason.
 */
namespace PrilaDex {
	public class EnableState {

		private bool _enable;
		private string _reason;
		public EnableState() {
			_enable = true;
			_reason = "";
		}
		public bool Enable {
			get {
				return _enable;
			}
			set {
				_enable = value;
				// Only turning the flag on clears the reason, so a reason set while disabled
				// survives until re-enabled.
				if(_enable) _reason = "";
			}
		}

		public string Reason {
			get {
				return _reason;
			}
			set {
				_reason = value;
			}
		}
	}
}
