/*
 * Base class for view models, with a change counter and a handler list notified on each change,
 * plus an optional parent that also gets each change. A static, lock-guarded list of weak
 * references tracks registered view models for Dump. Msg formats localized messages.
 */
using UnityEngine;

using System;
using System.Linq;
using System.Collections.Generic;

using President.Models;
using President.Models.Defs;


namespace President.ViewModels
{
    using Message = Message.Common_msg;
    public interface IViewModelHandler
    {
        void OnChange();
    }

    public class ViewModel
    {
        private ViewModel m_parent = null;

        public ViewModel()
        {
        }

        public ViewModel( ViewModel parent ) : this()
        {
            m_parent = parent;
        }

        public int version { get; private set; }
        
        public ViewModel parent
        {
            get { return m_parent; }
        }

        protected static Logger logger = new Logger( "president.viewmodels.viewmodel" );


        #region lists

        private static object lockRoot = new object();
        public static List<WeakReference<ViewModel>> s_viewModels = new List<WeakReference<ViewModel>>();
        private List<IViewModelHandler> m_handlers = new List<IViewModelHandler>( );

        ~ViewModel( )
        {
        }

        public static void Add( ViewModel manager )
        {
            lock( lockRoot )
            {
                s_viewModels.Add( new WeakReference<ViewModel>( manager ) );
            }
        }

        public static void Remove( ViewModel manager )
        {
            lock( lockRoot )
            {
                // Rebuilds the list, keeping only entries that are still alive and do not point at
                // manager, so dead entries are pruned in the same pass.
                s_viewModels = s_viewModels.Where( x => x.IsAlive && x.Target != manager ).ToList( );
            }
        }

        public static void Dump()
        {
            UnityEngine.Debug.Log( "dump view models" );
            lock( lockRoot )
            {
                foreach( WeakReference<ViewModel> obj in s_viewModels.Where( x => x.IsAlive ) )
                {
                    UnityEngine.Debug.Log( string.Format( "{0}" , obj.Target ) );
                }
            }
        }

        #endregion

        #region dirty

        public void Subscribe( IViewModelHandler handler )
        {
            m_handlers.Add( handler );
        }

        public void Unsubscribe( IViewModelHandler handler )
        {
            m_handlers.Remove( handler );
        }

        /// <summary>
        /// Increments version, calls OnChange on each handler in subscription order, and then
        /// repeats on the parent. One change therefore bumps the version of every ancestor up the
        /// chain.
        /// </summary>
        public void SetDirty()
        {
            this.version++;
            foreach( var handler in m_handlers )
            {
                handler.OnChange();
            }

            if( m_parent != null )
            {
                m_parent.SetDirty();
            }
        }

        #endregion

        public void SetParent( ViewModel parent )
        {
            m_parent = parent;
        }

        public virtual void Dispose()
        {
        }

        public static string Msg( Message msg , params object[] args )
        {
            // With no arguments the localized text is returned as is, so text containing braces is
            // not run through string.Format.
            return ( args == null || args.Length == 0 ) ? GameString.GetString( msg ) :
                string.Format( GameString.GetString( msg ) , args );
        }
    }
}
