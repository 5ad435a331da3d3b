/*
 * PresentListViewModel keeps a lazily chained sequence of PresentModel values and hands out fresh
 * PresentViewModel rows each time elements is enumerated. Each row is wired so its accept button
 * raises the list's OnAccept with that present. PresentViewModel exposes one present's item name,
 * count, icon, description and creation time.
 */
using President.Models;
using President.Models.Defs;
using System.Collections.Generic;
using System.Linq;
using System;

namespace President.ViewModels
{
		public class PresentListViewModel : BasicViewModel
		{
				/// <summary>
				/// Built from Concat and Where chains, so nothing is copied and each count or
				/// enumeration reruns the whole chain.
				/// </summary>
				private IEnumerable < PresentModel > m_presents;

				public event Command OnScrollEnd;
				public event Command OnAcceptAll;
				public event CommandWithArg OnAccept;

				public PresentListViewModel()
				{
				}

				public int count
				{ get { return m_presents == null ? 0 : m_presents.Count(); } }

				public void AppendPresent(IEnumerable < PresentModel > presents)
				{
						if (m_presents == null) {
								m_presents = presents;
						}
						else {
								m_presents = m_presents.Concat(presents);
						}

						SetDirty();
				}

				/// <summary>
				/// Needs a prior AppendPresent, since Where requires a non-null sequence. Drops
				/// every present with that id.
				/// </summary>
				public void RemovePresent(int id)
				{
						m_presents = m_presents.Where(x => x.id != id);
						SetDirty();
				}

				public IEnumerable<ViewModel> elements
				{
						get {
								if (m_presents == null) { yield break; }
								foreach (PresentModel p in m_presents) {
										// Rows are rebuilt on every read, so state set on a row
										// does not carry over to the next enumeration.
										yield return new PresentViewModel(p, this) { OnAccept = CreateOnAccept(p) };
								}
						}
				}

				private Command CreateOnAccept(PresentModel present)
				{
						// The event is read when the button fires, so handlers attached after the
						// row was built still receive the present.
						return () => OnAccept(present);
				}
		}

		public class PresentViewModel : ViewModel
		{
				private readonly PresentModel m_present;

				/// <summary>
				/// The row's accept button: the list's OnAccept with this present.
				/// </summary>
				public Command OnAccept;

				public PresentViewModel(PresentModel present, ViewModel parent = null)
						: base(parent)
				{
						m_present = present;
				}

				public PresentModel present
				{ get { return m_present; } }

				public string name
				{ get { return m_present.item.name; } }

				public int num
				{ get { return m_present.item.value; } }

				public SpriteRepresentation icon
				{ get { return m_present.item.icon; } }

				public string description
				{ get { return m_present.description; } }

				public DateTime createdAt
				{ get { return m_present.createdAt; } }

				public bool useSmallImage
				{ get { return !Equals(m_present.item.GetType().GetAttribute<SubClassAttribute>().label, ItemModelDef.Type.Sierra); } }
		}
}
