/*
 * Reports whether the current user's birthday has been entered and exposes its year and month as
 * strings.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class TravelChooseViewModel : ViewModel
	{
		public Command OnClose = () => { };
		public Command OnOk = () => { };
		public Command OnChooseSex = () => {};
		public Command OnChooseBirth = () => {};

		public TravelChooseViewModel() 
        {
        }

        public bool completeBirth
        {
            // DateTime.MinValue marks an unset birthday. In that case year and month still read it
            // and return "1" and "1".
            get { return Session.current.user.birth.birthday != System.DateTime.MinValue; }
        }

        public bool complete
        {
            get { return completeBirth; }
        }

        public string year
        {
            get { return Session.current.user.birth.birthday.Year.ToString(); }
        }
        
        public string month
        {
            get { return Session.current.user.birth.birthday.Month.ToString(); }
        }
    }
}
