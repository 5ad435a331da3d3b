/*
 * Exposes a visitor's name, capsule flag and capsule item icon, and whether the visitor is the
 * session user.
 */
using UnityEngine;

using System;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President.ViewModels
{
	public class VisitorViewModel : BasicViewModel
	{
		public VisitorViewModel(VisitorModel model)
		{
			m_model = model;
		}
		private VisitorModel m_model;
		
		public string name
		{
			get
			{
				return m_model.name;
			}
		}

		public bool self
		{
			get
			{
				return m_model.id == Session.current.user.id;
			}
		}

		public bool hasCapsule
		{
			get
			{
				return m_model.hasCapsule;
			}
		}

		public SpriteRepresentation icon
		{
			get
			{
				try
				{
					// A failed item lookup is reported to ExceptionDebugger and the icon becomes
					// null instead of throwing.
					var item = Def<ItemDef>.Get( m_model.capsuleId );
					return item.icon;
				}
				catch( Exception e )
				{
					ExceptionDebugger.DetectUnsupportedException(e);
				}

				return null;
			}
		}
	}
}
