
/*
 * Base for actions that create a model. Every instance gets a fresh hash from the default
 * generator, and generatedModel wraps that hash as a reference to the model being created.
 */
namespace President.Models
{
    public class ModelGeneratingAction<T> : PresidentAction where T : IHasHash
    {
        [SerializableField("hash")]
        protected string m_hash;

        /// Used in deserialization
        public ModelGeneratingAction() { 
            this.m_hash = HashGenerator.defaultGenerator.Generate();
        }

        protected string hash { get { return m_hash; } }

        /// <summary>
        /// A new reference is built on each call from the current hash.
        /// </summary>
        public CollectionManager<T>.Ref generatedModel { get { return new CollectionManager<T>.Ref(hash); } }
    }
}
