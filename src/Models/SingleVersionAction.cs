using System;

namespace President.Models
{
	/// <summary>
	/// Action Against A Certain Version Required Objects.
    /// </summary>
	public class SingleVersionAction : PresidentAction {
        public class TargetAttribute : Attribute {
            public TargetAttribute(string str) { target = str; }
            public string target { get; set;}
        }
    }

	/// <summary>
	/// The single-model counterpart of DoubleVersionAction. It records the model's version, bumps
	/// it unless DontManipulateVersion says otherwise, and later restores on failure or bumps again
	/// for remote actions. Subclasses override DontManipulateVersion to turn off all version
	/// handling.
	/// </summary>
	public class SingleVersionAction<T> : SingleVersionAction where T : IHasVersion
    {
		[SerializableField("version")]
		protected XorInt m_version;

        /// <summary>
        /// Kept only in memory, so a deserialized action starts with false.
        /// </summary>
        private bool m_versionManipulated = false;

        protected SingleVersionAction() { }

        /// <summary>
        /// バージョンの更新を行うポリシーを変更する。
        /// </summary>
        protected virtual bool DontManipulateVersion() {
            return false;
        }

		protected void StoreAndUpdateVersion(T obj) {
			if (obj != null) {
                // The version is saved even when manipulation is off, but then the flag stays
                // false and nothing is bumped.
                m_version = (XorInt)obj.version;
                if(!DontManipulateVersion()) {
                    m_versionManipulated = true;
                    obj.UpdateVersion();
                }
			}
		}

		protected void TryRestoreVersion(UserModel context, T obj) {
            // Returns at once when manipulation is off. Otherwise a failed action restores, a
            // remote action re-bumps, and other cases do nothing.
            if(DontManipulateVersion()) return;
            if (failed) {
                RestoreVersion(obj);
            } else if (isRemoteAction) { 
                StoreAndUpdateVersion(obj);
            }
		}

		public void RestoreVersion(T obj) {  
            if(DontManipulateVersion()) return;       
			if (obj != null) {
    			if (m_versionManipulated) {
    				obj.RestoreVersion();
    			} else {
    				// A restore asked for without a prior bump only logs the saved version.
    				logger.Error("invalid restoring: {0}", m_version);
    			}
			}
		}

        private static string GetTarget(Type t) {
            var attribute = t.GetAttribute<TargetAttribute>();
            if (attribute != null)
                return attribute.target;
            return typeof(T).ToString();
        }

        public static string[] GetVersionInfo(Type type) {
            // A one-element array reading "raise the version of X", where X comes from the
            // attribute or the type name of T.
            return new string[1] { string.Format( "{0}のバージョンを上げます", GetTarget(type) ) };
        }
    }
}
