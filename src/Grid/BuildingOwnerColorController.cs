/*
 * Works out the tint for a building from its owner and exposes it to IColorProvider consumers as a
 * ColorContainer. On each building update, GetOwnerColor picks a colour and a gray amount. The
 * alpha is halved while the temporary moving locker is locked, and the result goes to UpdateColor.
 * Changing the locker's state emits a NONE event on the building model. Releasing the handler
 * resets the container.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using President.Models;
using President.Models.Skills;

namespace President.Grid
{
	public class BuildingOwnerColorController : BuildingHandler, IColorProvider
	{
		/// <summary>
		/// Created in Initialize, so temporaryMovingLocker is null before that call. Its state
		/// changes are reported to OnChangeState.
		/// </summary>
		private Locker m_temporaryMovingLocker;
		public Locker temporaryMovingLocker
		{
			get { return m_temporaryMovingLocker; }
		}
	
		#region "impl IColorProvider"
		ColorContainer IColorProvider.color
		{
			get { return m_color; }
		}
		private ColorContainer m_color = new ColorContainer();
		#endregion

		public override void Initialize(IBuildingModel model)
		{
			m_temporaryMovingLocker = new Locker(OnChangeState);
		}

		private void OnChangeState()
		{
			if (building.buildingModel != null)
			{
				// Emits a NONE event only when a model is attached; without a model there is
				// nothing to notify.
				building.buildingModel.Emit(BuildingModel.EventType.NONE, null);
			}
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			STuple<Color, ColorEffect> ownerColor = GetOwnerColor();
			Color color = ownerColor.first;
			// Example: while the locker is locked, an owner colour of (1,0,0,1) becomes
			// (1,0,0,0.5).
			color.a = (temporaryMovingLocker.isLocked == false) ? 1.0f : 0.5f;
			this.UpdateColor(color, ownerColor.second.whiteAdd, ownerColor.second.gray);
		}

		private STuple<Color, ColorEffect> GetOwnerColor()
		{
			if (building.buildingModel == null)
			{
				return STuple.Create(Color.white, new ColorEffect(0, 0));
			}

			// The session's users are sorted by id, which gives a stable list to search for the
			// building's owner.
			List<UserModel> users = facade.session.allUsers.ToList();
			users.Sort((x, y) => { return x.id.CompareTo(y.id); });
			Users.Ref buildingUser = building.buildingModel.user;
			int index = users.FindIndex(x => x.IsSameUser(buildingUser));
			// When the owner is not among the session users: in a non-multi session, releasable or
			// object buildings stay white; every other case gets the configured empty-owner
			// colour.
			if (index == -1)
			{
				if (facade.session.isMulti == false)
				{
					if (building.buildingModel.def.isReleasable || building.buildingModel.def.isObject)
					{
						return STuple.Create(Color.white, new ColorEffect(0,0));
					}
				}

				return STuple.Create(facade.buildingParameters.color.EmptyOwnerColor, new ColorEffect(0, 0));
			}
			// The current user's own buildings stay white; buildings owned by other users take
			// that owner's building colour.
			Color color = (buildingUser.IsSameUser(facade.session.user) == false) ? buildingUser.GetValue(facade.session).buildingColor.color : Color.white;
			// In team multiplayer, a shared building whose owner's team has more than one member
			// uses the team colour. Head-type buildings stay white instead.
			if (currentSession.isTeamMulti && building.model.def.shared && buildingUser.GetTeam().users.Count > 1)
			{
				if (building.model.def.type.isHead)
				{
					color = Color.white;
				}
				else
				{
					color = currentSession.RetrieveUser(buildingUser.id).GetTeam().color;
				}
			}
			// Gray is 1 for any colour other than pure white and 0 for white; whiteAdd is always 0
			// here.
			return STuple.Create(color, new ColorEffect(0, ((color==Color.white) ? 0 : 1)));
		}

		public override bool DispatchMultiple()
		{
			return false;
		}

		protected override void OnReleaseImpl()
		{
			m_color.Reset();
		}
	}
}
