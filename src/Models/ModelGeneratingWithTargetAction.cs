
/*
 * A single-target counterpart of ModelGeneratingAction. The base class tracks the target's
 * version, while a new hash, serialized as generatedHash, names the model being created.
 */
namespace President.Models
{
    public class ModelGeneratingWithTargetAction<T, U> : SingleTargetAction<U>
        where T : IHasHash
        where U: class, IHasHash, IHasVersion, new()
    {
        [SerializableField("generatedHash")]
        protected string m_hash;

        /// Used in deserialization
        protected ModelGeneratingWithTargetAction() {}

        public ModelGeneratingWithTargetAction( U target ) : base(target) { 
            m_hash = HashGenerator.defaultGenerator.Generate();
        }

        protected string hash { get { return m_hash; } }

        public CollectionManager<T>.Ref generatedModel { get { return new CollectionManager<T>.Ref(hash); } }
    }
}
