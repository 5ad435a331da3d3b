/*
 * Builds scroll-list items as instances of a shared prefab whose mesh only carries bounds. Unity's
 * OnBecameVisible and OnBecameInvisible then drive the caller's enable and disable callbacks as
 * each item's rect enters or leaves a camera view. Acquire runs Create and then Setup. Disable is
 * deferred by a frame, and Discard or Freeze stops further callbacks. Setting context fires the
 * update callback, and callbacks can read the context back through GetDynamicScrollContext.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;

using President.App;

using Debug = UnityEngine.Debug;

namespace President.Views
{
	public class DynamicScrollContent : MonoBehaviour, IScrollHandler
	{
		public object context
		{
			get { return m_context; }
			set
			{
				m_context = value;
				// Every assignment, including the one in Setup, notifies the update callback with
				// this object.
				m_onUpdate.SafeInvoke( this.gameObject );
			}
		}

		private static Dictionary<string, Mesh> s_meshes = new Dictionary<string,Mesh>();

		private static Dictionary<string, Queue<DynamicScrollContent>> s_queues = new Dictionary<string,Queue<DynamicScrollContent>>();

		private static Material s_sharedMaterial = null;
		private static Material sharedMaterial
		{
			get
			{
				if( s_sharedMaterial == null )
				{
					s_sharedMaterial = new Material( Shader.Find( "President/RendererHook" ) );
				}
				return s_sharedMaterial;
			}
		}

		private static Mesh GetSharedMesh( Rect bb )
		{
			Mesh mesh = null;
			// Meshes are shared per rect: Rect(0, 0, 100, 50) gives the key "0/0/100/50", and
			// later contents with the same rect reuse that mesh.
			var code = string.Format( "{0}/{1}/{2}/{3}" , bb.xMin , bb.yMin , bb.xMax , bb.yMax );
			if( !s_meshes.TryGetValue( code , out mesh ) )
			{
				mesh = new Mesh();
				// The mesh gets only bounds and no geometry, so its renderer's bounds, and with
				// them the visibility callbacks, follow the rect.
				mesh.bounds = new Bounds( bb.center , bb.size );
				s_meshes[ code ] = mesh;
			}
			return mesh;
		}

		public static DynamicScrollContent Acquire( LayerMask layer , string tag , Rect bb , object context ,
			Action<GameObject> onInitialize , Action<GameObject> onEnable , Action<GameObject> onDisable , Action<GameObject> onUpdate = null )
		{
			var cont = Create( tag , bb , onInitialize );
			cont.Setup( onEnable , onDisable , onUpdate , context );
			cont.gameObject.SetLayer( layer );
			return cont;
		}

		public static DynamicScrollContent Create( string tag , Rect bb , Action<GameObject> onInitialize )
		{
			var cont = Resources.Load( "Common/DynamicScrollContent" ) as GameObject;
			cont = Instantiate( cont ) as GameObject;
			cont.name = tag;
			cont.GetComponent<MeshFilter>().sharedMesh = GetSharedMesh( bb );
			cont.GetComponent<MeshRenderer>().sharedMaterial = sharedMaterial;
			// onInitialize is called directly, so it must not be null. It runs before Setup, so no
			// context is set yet.
			onInitialize( cont );
			return cont.GetComponent<DynamicScrollContent>();
		}

        public void Setup(Action<GameObject> onEnable, Action<GameObject> onDisable, Action<GameObject> onUpdate , object context)
		{
			// Resets the state flags. Context is assigned last, so its update notification goes to
			// the onUpdate passed here.
			m_discard = false;
			m_enabled = false;
			m_onEnable = onEnable;
			m_onDisable = onDisable;
            m_onUpdate = onUpdate;
            this.context = context;
		}

		private void OnBecameVisible()
		{
			if( m_discard )
				return;
			// If a disable is still pending, the content is still live, so the pending disable is
			// cancelled and onEnable is not called again.
			if( !m_enabled && !m_disablePending )
			{
				m_onEnable( this.gameObject );
			}
			m_disablePending = false;
			m_enabled = true;
		}

		private void OnBecameInvisible()
		{
			if( m_discard )
				return;
			if( m_enabled )
			{
				// Disabling is deferred by a frame; a quick re-show before it runs cancels it and
				// keeps the current content.
				m_disablePending = true;
				UnityUtils.InvokeAfterFrame( Main.Instance , () =>
				{
					// Unity's == is true for a destroyed component, so a content destroyed during
					// the wait is skipped, as is one re-shown before the frame ends.
					if( this == null || !m_disablePending )
						return;
					m_disablePending = false;
					m_onDisable( this.gameObject );
				} );
			}
			m_enabled = false;
		}

		public void Discard()
		{
			m_discard = true;
			// Runs onDisable once at once for live or pending content; clearing the pending flag
			// keeps the deferred callback from running it a second time.
			if( m_enabled || m_disablePending )
			{
				m_disablePending = false;
				m_onDisable( this.gameObject );
			}
			Destroy( this.gameObject );
		}

		public void Freeze()
		{
			// Only blocks the visibility callbacks; unlike Discard, it neither calls onDisable nor
			// destroys the object.
			m_discard = true;
		}

        private bool m_discard = false;
        private bool m_enabled = false;
        private bool m_disablePending = false;
        private Action<GameObject> m_onInitialize;
        private Action<GameObject> m_onEnable;
        private Action<GameObject> m_onDisable;
        private Action<GameObject> m_onUpdate;

		private object m_context;
	}

	static class DynamicScrollContentExtensions
	{
		public static object GetDynamicScrollContext( this GameObject obj )
		{
			// Lets callbacks, which only receive the GameObject, get back the context of its
			// DynamicScrollContent component.
			return obj.GetComponent<DynamicScrollContent>().context;
		}
	}
}
