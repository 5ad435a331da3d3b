/*
 * Title sub-state with no behaviour of its own beyond Base.
 */
using UnityEngine;
using President.Networking;
using President.Models;
using President.ViewModels;
using Message;

namespace President.App.MainStates.TitleStates {
	public class TitleMainState : Base {

		public TitleMainState() : base() {
		}
	}
}
