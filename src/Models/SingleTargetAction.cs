
/*
 * Base for actions on one versioned model referenced by hash. The model constructor caches the
 * model, records and bumps its version, and stores a reference. GetValue resolves the model from
 * the collection on first use and reuses it afterwards. Finish passes the cached model to
 * TryRestoreVersion before the base Finish. The public UpdateVersion and RestoreVersion act on the
 * cached model only, and both respect DontManipulateVersion.
 */
namespace President.Models
{
	public abstract class SingleTargetAction<T> : SingleVersionAction<T> where T : class, IHasHash, IHasVersion, new()
	{
        [Optional][SerializableField("hash")]
		public CollectionManager<T>.Ref target;
		private T m_retrievedValue = null;
		protected SingleTargetAction() {}
		public SingleTargetAction(T target) {
            m_retrievedValue = target;
			StoreAndUpdateVersion(target);
			this.target = new CollectionManager<T>.Ref(target);
		}

        /// <summary>
        /// Targets the model the earlier action will generate. No version is recorded and nothing
        /// is cached.
        /// </summary>
        public SingleTargetAction(ModelGeneratingAction<T> pastAction) : this() {
            this.target = pastAction.generatedModel;
        }

		protected T GetValue(CollectionManager<T> collection){ 
            if (m_retrievedValue == null) {
                m_retrievedValue = target.GetValue(collection);
            }
            return m_retrievedValue;
        }

		public override bool Finish(UserModel context ) {
            // If GetValue never ran, the cached value is null and the version steps skip it.
            TryRestoreVersion(context, m_retrievedValue);
		    return base.Finish(context);
		}

        /// バージョン書き換えやリストアの操作が混乱するため、
        /// Action外からのバージョン更新＆リストアは勧められない。

        /// <summary> Version更新を行います。 Finishされて保存されたバージョンは上書きされ復元できません。 </summary>
        public void UpdateVersion() {
            if(DontManipulateVersion()) return;
            if (m_retrievedValue != null) {
                // Saves the current version and then bumps it. It doesn't set the base class's
                // manipulated flag, so a later restore depends on that flag having been set
                // already.
                m_version = (XorInt)m_retrievedValue.version;
                m_retrievedValue.UpdateVersion();
            }
        }

        /// <summary> Versionのリストアを行います。コールして良いタイミングはExecute及びPrepare中のみ。リストアしたバージョンはFinishで解釈されます </summary>
        public void RestoreVersion() {
            if(DontManipulateVersion()) return;
            if (m_retrievedValue != null) {
                RestoreVersion(m_retrievedValue);
            }
        }
	}
}
