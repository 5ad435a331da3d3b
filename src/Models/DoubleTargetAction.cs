
/*
 * Base for actions that target two versioned models referenced by hash. The model constructor
 * caches both models, records and bumps their versions, and stores references for serialization.
 * The getters resolve each model from the given collection on first use and then reuse the cached
 * value. Finish passes the cached models to TryRestoreVersion before the base Finish runs.
 */
namespace President.Models
{
	public abstract class DoubleTargetAction<T1, T2> : DoubleVersionAction<T1, T2> where T1 : class, IHasHash, IHasVersion, new()
        where T2 : class, IHasHash, IHasVersion, new() 
    {
        [SerializableField("hash")][Optional]
        public CollectionManager<T1>.Ref target;
        [SerializableField("secondaryHash")][Optional]
        public CollectionManager<T2>.Ref secondaryTarget;
        private T1 m_retrievedValue;
        private T2 m_secondaryRetrievedValue;
        /// <summary>
        /// Leaves both cached values null, so the first getter call looks the model up by its
        /// reference.
        /// </summary>
        protected DoubleTargetAction() {}
		public DoubleTargetAction(T1 model1, T2 model2) {
            m_retrievedValue = model1;
            m_secondaryRetrievedValue = model2;
			// Versions are recorded and bumped before the references are built.
			StoreAndUpdateVersion(model1, model2);
			target = new CollectionManager<T1>.Ref(model1);
            secondaryTarget = new CollectionManager<T2>.Ref(model2);
		}
		protected T1 GetPrimaryValue(CollectionManager<T1> collection){ 
            if (m_retrievedValue == null) {
                m_retrievedValue = target.GetValue(collection);
            }
            return m_retrievedValue;
        }

        protected T2 GetSecondaryValue(CollectionManager<T2> collection){ 
            if (m_secondaryRetrievedValue == null) { 
                m_secondaryRetrievedValue = secondaryTarget.GetValue(collection);
            }
            return m_secondaryRetrievedValue;
        }

		public override bool Finish(UserModel context ) {
            // Uses only the cached values. If neither getter ran, both are null and the version
            // helpers skip them.
            TryRestoreVersion(context, m_retrievedValue, m_secondaryRetrievedValue);
		    return base.Finish(context);
		}
	}
}
