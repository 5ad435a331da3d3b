using UnityEngine;

namespace President{
	public class Singleton<T> where T : new(){

		/// <summary>
		/// Value-type or class T gets one eagerly built instance; a MonoBehaviour T is the scene's
		/// component, found on first use.
		/// </summary>
		private static readonly bool s_isBehaviour = typeof(MonoBehaviour).IsAssignableFrom(typeof(T));
		private static T s_instance = s_isBehaviour ? default(T) : new T();

		public static T Instance{get{if(s_isBehaviour && s_instance as Object == null) s_instance = (T)(object)Object.FindObjectOfType(typeof(T)); return s_instance;}}

		public static T I{get{return Instance;}}

		/// <summary>
		/// Replaces the instance with a fresh one; earlier references keep the old object.
		/// </summary>
		public static void Reset(){
			s_instance = s_isBehaviour ? default(T) : new T();			
		}
	}

	public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour{
		protected static T instance;
		public static bool hasInstance{get{return instance != null;}}
		/// <summary>
		/// Falls back to a scene search when no Awake has registered an instance yet.
		/// </summary>
		public static T Instance{
			get{
				if(instance == null){
					instance = (T)FindObjectOfType(typeof(T));
				}
				return instance;
			}
		}

		void Awake(){
			instance = this as T;
		}
	}
}

/// <summary>
/// Singleton of a scene component, for the classes outside namespace President (HttpManager,
/// MobController, AlertLog, GameString, ...): President.SingletonBehaviour with the names these
/// callers use, and an Initialize hook run from Awake once the instance is registered.
/// </summary>
public class Singleton<T> : President.SingletonBehaviour<T> where T : MonoBehaviour{
	public static T I{get{return Instance;}}

	public static T GetInstance(){
		return Instance;
	}

	void Awake(){
		instance = this as T;
		Initialize();
	}

	protected virtual void Initialize(){
	}
}
