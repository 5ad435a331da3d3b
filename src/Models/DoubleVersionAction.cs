/*
 * The non-generic class holds TargetAttribute, which names the primary and secondary targets for
 * descriptions. The generic class tracks the versions of two models. StoreAndUpdateVersion saves
 * the version of each non-null model, marks it as manipulated and bumps it. RestoreVersion rolls
 * back only the models marked that way and logs the rest. TryRestoreVersion chooses between
 * restoring on failure and re-bumping for remote actions. GetVersionInfo builds two description
 * lines.
 */
using System;

namespace President.Models
{
	public class DoubleVersionAction : PresidentAction {
        public class TargetAttribute : Attribute {
            public TargetAttribute(string primary, string secondary) {
                primaryTarget = primary;
                secondaryTarget = secondary;
            }
            public string primaryTarget { get; set;}
            public string secondaryTarget { get; set;}
        }
    }

    public class DoubleVersionAction<T1, T2> : DoubleVersionAction where T1 : IHasVersion where T2 : IHasVersion
    {
        [SerializableField("version")]
        protected XorInt m_version;
        [SerializableField("secondaryVersion")]
        protected XorInt m_secondaryVersion;
        /// <summary>
        /// These flags live only in memory and have no SerializableField, so a deserialized
        /// instance starts with both false.
        /// </summary>
        private bool m_versionManipulated = false;
        private bool m_secondaryVersionManipulated = false;

        protected DoubleVersionAction() { }

		/// <summary>
		/// Each model is handled on its own, so a null t1 doesn't stop t2 from being stored and
		/// bumped.
		/// </summary>
		protected void StoreAndUpdateVersion(T1 t1, T2 t2) {
            if (t1 != null) {
			    m_version = (XorInt)t1.version;
                m_versionManipulated = true;
                t1.UpdateVersion();
            }

            if (t2 != null) {
                m_secondaryVersion = (XorInt)t2.version;
                m_secondaryVersionManipulated = true;
                t2.UpdateVersion();
            }
		}

		protected void TryRestoreVersion(UserModel context, T1 t1, T2 t2) {
			// A failed action rolls back. A remote action that didn't fail has its versions stored
			// and bumped here. Any other case leaves the versions alone.
			if (failed) {
				RestoreVersion(t1, t2);
            } else if (isRemoteAction) { 
                StoreAndUpdateVersion(t1, t2);
			}
		}

		public void RestoreVersion(T1 t1, T2 t2) {       
			if (t1 != null) {
    			if (m_versionManipulated) {
    				t1.RestoreVersion();
    			} else {
    				// A restore asked for a model whose version was never bumped is only logged
    				// with the saved version.
    				logger.Error("invalid restoring1: {0}", m_version);
    			}
			}

			if (t2 != null) {
    			if (m_secondaryVersionManipulated) {
    				t2.RestoreVersion();
    			} else {
    				logger.Error("invalid restoring2: {0}", m_secondaryVersion);
    			}
			}
		}

        /// <summary>
        /// Without the attribute, the full type names of T1 and T2 are used.
        /// </summary>
        private static string[] GetTarget(Type t) {
            var attribute = t.GetAttribute<TargetAttribute>();
            if (attribute != null)
                return new string[2]{ attribute.primaryTarget, attribute.secondaryTarget };
            return new string[2]{typeof(T1).ToString(), typeof(T2).ToString() };
        }

        /// <summary>
        /// Each line reads "raise the version of X", with X taken from GetTarget in order, primary
        /// first.
        /// </summary>
        public static string[] GetVersionInfo(Type t) {
            var versions = GetTarget(t);
            return new string[2] {
                string.Format("{0}のバージョンを上げます", versions[0]),
                string.Format("{0}のバージョンを上げます", versions[1])
            };
        }
    }
}
