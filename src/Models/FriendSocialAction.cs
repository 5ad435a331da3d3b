/*
 * Declares two marker attributes for social actions. One carries an isLocalActionForMe flag that
 * defaults to false, and the other carries no data.
 */
using System;


namespace President.Models
{
	public class FriendSocialActionAttibute : Attribute
    {
		public bool isLocalActionForMe;
        public FriendSocialActionAttibute(bool isLocalActionForMe = false) {
			this.isLocalActionForMe = isLocalActionForMe;
		}
	}

    public class NotNeedSenderObjectAttribute : Attribute
    {
        public NotNeedSenderObjectAttribute() { }
    }
}
