/*
 * Gives any Panel an extension method that returns the current user held by the GridFacade
 * singleton.
 */
using UnityEngine;
using President.ViewModels;
using President.Views;
using President.Models;
using President.Grid;

namespace President
{
	public static class PanelExtensions
	{
		public static UserModel GetCurrentUser(this Panel panel)
		{
			return SingletonBehaviour<GridFacade>.Instance.currentUser;
		}
	}
}
