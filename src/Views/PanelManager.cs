/*
 * Keeps the list of open panels and moves them between UI cameras. Show loads a prefab from
 * Resources and passes it to ShowPanel, LateUpdate starts queued panels one per frame while no
 * close is running, and the close handlers reparent, unlock and destroy panels. When the first
 * listed panel starts closing, the one after it is unlocked and animated forward by GoFront.
 * Panels with HideOthersAttribute record the panels they hid, so ShowOthers restores exactly
 * those.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using President.ViewModels;
using President.Binders;
using President.Tweening;
using Logger = President.Logger;

namespace President.Views
{
	public partial class PanelManager : SingletonBehaviour<PanelManager>, ILockable
	{
		private static readonly Logger logger = new Logger("president.views.panel_manager");
		private static readonly FilterLevel permissionLevel = FilterLevel.LEVEL_2;
		public Locker GlobalLock = new Locker().SetLabel("PANEL_GLOBAL");
		public Locker ElementAnimatingLock = new Locker().SetLabel("PANEL_GLOBAL");

		[SerializeField]
		private Color m_backColor;
		[SerializeField, Range(0, 1)]
		private float m_backMono;
		[SerializeField]
		private float m_goBackDuration;
		[SerializeField]
		private float m_goFrontDuration;

		public event Action<Panel> OnPanelShow;
		public event Action<Panel> OnPanelHide;

		private HashSet<Panel> m_temporaryHidden = new HashSet<Panel>();
		private Dictionary<Panel, List<Panel>> m_temporaryHiddenTable = new Dictionary<Panel, List<Panel>>();

		private LinkedList<Panel> m_showingPanels = new LinkedList<Panel>();
		private Queue<Panel> m_showQueue = new Queue<Panel>();

		/// <summary>
		/// Closes started but not finished: HandleStartClosePanel adds one, HandleClosePanel
		/// removes one, and LateUpdate waits while it is above zero.
		/// </summary>
		private int m_closing = 0;

		private void Awake()
		{
			if(SingletonBehaviour<UICamera>.Instance)
				SingletonBehaviour<UICamera>.Instance.backCamera.GetComponent<WindowColorSwitcher>().Set(m_backColor, m_backMono, 0);
		}

		private Locker m_locker = new Locker();
		public Locker locker
		{
			get{ return m_locker; }
		}

		private bool isForcedBlur;
		public bool IsForcedBlur
		{
			get{ return isForcedBlur; }
			set{ isForcedBlur = value; }
		}
		
		public bool IsShowing
		{
			get{ return m_showingPanels.Any() || locker.isLocked;}
		}

		public bool IsReadyForShow
		{
			get{ return SingletonBehaviour<GUIEventQueue>.Instance.isReadyForShow; }
		}

		public bool isDontRebootable
		{
			get{ return m_showingPanels.Where(x => x.isDontRebootable).Any(); }
		}

		public bool NeedBlur
		{
			get
			{
				if(isForcedBlur)
					return true;

				foreach(Panel p in m_showingPanels)
				{
					if(p.needBlur)
						return true;
				}

				return false;
			}
		}

		public bool HasPanel(string panelName)
		{
			// Prefix match on the GameObject name, so "Shop" finds "Shop(Clone)" and also
			// "ShopDetail(Clone)".
			return m_showingPanels.Any(x => x.name.StartsWith(panelName));
		}

		public Panel GetPanel(string panelName)
		{
			return m_showingPanels.FirstOrDefault(x => x.name.StartsWith(panelName));
		}

		public bool HideShowingPanel(Panel dontTarget)
		{
			if(IsShowing)
			{
				// Only the first listed panel is hidden, and not when it is dontTarget; an empty
				// list held open by the locker returns false.
				var p = m_showingPanels.FirstOrDefault();
				if(p == null || p == dontTarget)
					return false;
				
				p.Hide();
				return true;
			}

			return false;
		}

		public T Show<T>(string path) where T : Panel
		{
			return Show<T>(path, null, Panel.Layer.NORMAL);
		}
		public T Show<T>(string path, ViewModel model) where T : Panel
		{
			return Show<T>(path, model, Panel.Layer.NORMAL);
		}

		public T Show<T>(string path, ViewModel model, Panel.Layer layer) where T : Panel
		{
			return Show<T>(path, p =>
			{
				if(model != null)
					p.GetComponent<BindingContext>().SetViewModel(model);
				
				p.layer = layer;
			});
		}

		public T Show<T>(string path, Action<T> initializer) where T : Panel
		{	
			// Path "Menu/Top" loads Resources "Panels/Menu/Top", and the copy spawns at the
			// manager's position.
			var prefab = Resources.Load("Panels/" + path, typeof(T)) as T;
			var p = Instantiate(prefab, transform.position, Quaternion.identity) as T;
			p.transform.parent = GetRelatedTransform(p);

			return ShowPanel(p, initializer);
		}

		private void HandleStartClosePanel(Panel p, bool temporary)
		{
			// When a close starts, the panel moves under the pre-front camera in white, and the
			// handler removes itself so it runs once; ShowOthers subscribes it again.
			m_closing ++;

			ChangeParent(p, SingletonBehaviour<UICamera>.Instance.preFrontCamera.transform);
			p.ColorManager = SingletonBehaviour<UICamera>.Instance.preFrontCamera.GetComponent<WindowColorSwitcher>();
			p.ColorManager.color = Color.white;

			p.StartCloseAction -= HandleStartClosePanel;

			// A temporary hide ends here, leaving the grid lock, the event filter and the list
			// entry as they are.
			if(temporary)
				return;
			
			if(p.GetType().GetAttribute<DontLockGridInputAttribute>() == null && SingletonBehaviour<President.Grid.GridInput>.Instance != null)
				p.LockerController().Unlock(SingletonBehaviour<President.Grid.GridInput>.Instance);

			SingletonBehaviour<GUIEventQueue>.Instance.RemoveFilter(permissionLevel, "default");

			OnPanelHide.SafeInvoke(p);

			// When the closing panel is first and another follows, the next one is unlocked and
			// brought forward before the node is removed.
			var node = m_showingPanels.Find(p);
			if(node.Previous == null && node.Next != null)
			{
				node.Next.Value.TryUnlock();
				GoFront(node.Next.Value);
			}

			m_showingPanels.Remove(node);

			if(p.GetType().GetAttribute<HideOthersAttribute>() != null)
				ShowOthers(p);
		}

		private Transform GetRelatedTransform(Panel p)
		{
			if(p.layer == Panel.Layer.NORMAL)
				return SingletonBehaviour<UICamera>.Instance.mainCamera.transform;

			return SingletonBehaviour<UICamera>.Instance.frontMostCamera.transform;
		}

		private void HandleClosePanel(Panel p, bool temporary)
		{
			// When a close ends, the panel returns to its layer camera; only a non-temporary close
			// releases the GameUI visibility lock and destroys the object.
			m_closing --;

			ChangeParent(p, GetRelatedTransform(p));
			p.ColorManager = null;
			p.CloseAction -= HandleClosePanel;

			if(temporary)
				return;

			if(GameUI.Instance != null && p.GetType().GetAttribute<DontLockGameUIAttribute>() == null)
				p.LockerController().Unlock(GameUI.Instance.visibilityLocker);

			Destroy(p.gameObject);
		}

		private void LateUpdate()
		{
			if(m_closing == 0 && m_showQueue.Count > 0)
				ProcessShow(m_showQueue.Dequeue());
		}

		private void ChangeParent(Panel p, Transform parent)
		{
			// Keeps localPosition, not world position, across the reparent, so the panel holds its
			// place relative to the new camera.
			p.GUICamera = parent.camera;
			var position = p.transform.localPosition;
			p.transform.parent = parent;
			p.transform.localPosition = position;
		}

		private void ProcessShow(Panel p)
		{
			ChangeParent(p, SingletonBehaviour<UICamera>.Instance.preFrontCamera.transform);
			p.ColorManager = SingletonBehaviour<UICamera>.Instance.preFrontCamera.GetComponent<WindowColorSwitcher>();
			p.ColorManager.color = Color.white;

			// Declared first so the lambda can unsubscribe itself, which moves the panel to its
			// layer camera just once.
			System.Action complete = null;
			complete = () =>
			{
				p.ColorManager = null;
				p.PanelShowed -= complete;
				ChangeParent(p, GetRelatedTransform(p));
			};
			p.PanelShowed += complete;

			p.Show();
		}

		private void HideOthers(Panel p)
		{
			var showingPanels = new List<Panel>();
			// Walks a copy, skipping p and panels already hidden; only panels hidden here are
			// stored for p, so panels hidden by another panel stay untouched.
			foreach(var i in m_showingPanels.ToList())
			{
				if(m_temporaryHidden.Contains(i) || i == p)
					continue;

				m_temporaryHidden.Add(i);
				showingPanels.Add(i);
				i.HideTemporary();
			}

			m_temporaryHiddenTable[p] = showingPanels;
		}

		private void ShowOthers(Panel p)
		{
			foreach(var i in m_temporaryHiddenTable[p])
			{
				m_temporaryHidden.Remove(i);

				// Destroyed panels test false and are only dropped from the set; live ones get
				// both close handlers back, because those handlers remove themselves on each
				// close.
				if(i)
				{
					i.CloseAction += HandleClosePanel;
					i.StartCloseAction += HandleStartClosePanel;
					i.Show();
				}
			}

			m_temporaryHiddenTable.Remove(p);
		}

		// 前に戻ってくる演出
		private void GoBack(Panel p)
		{
			var preBack = SingletonBehaviour<UICamera>.Instance.preBackCamera.GetComponent<WindowColorSwitcher>();
			ChangeParent(p, preBack.transform);

			// Tweens x from 0 to 1 with easeInQuad: the pre-back tint goes from white to
			// m_backColor, mono from 0 to 1 and button visibility from 1 to 0, then the panel goes
			// to the back camera.
			this.Tween01()
				.Curve(Methods.easeInQuad)
				.Duration(m_goBackDuration)
				.OnUpdate(x => preBack.Set(Color.Lerp(Color.white, m_backColor, x), x, 1.0f - x))
				.OnComplete(x => ChangeParent(p, SingletonBehaviour<UICamera>.Instance.backCamera.transform))
				.Invoke();
		}

		// 前が消える演出
		private void GoFront(Panel p)
		{
			var preBack = SingletonBehaviour<UICamera>.Instance.preBackCamera.GetComponent<WindowColorSwitcher>();
			ChangeParent(p, preBack.transform);

			this.Tween01()
				.Curve(Methods.easeInQuad)
				.Duration(m_goFrontDuration)
				.OnUpdate(x => preBack.Set(Color.Lerp(m_backColor, Color.white, x), 1.0f - x, x))
				.OnComplete(x => ChangeParent(p, GetRelatedTransform(p)))
				.Invoke();
		}
	}
}
