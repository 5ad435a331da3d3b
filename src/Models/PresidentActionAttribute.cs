/*
 * A subclass attribute that links an action class to its ActionType, optionally with a
 * description. The type is also passed to the SubClassAttribute base.
 */
namespace President.Models
{
    /// <summary>
    /// PresidentActionのインスタンス化に使われるAttribute
    /// </summary>
    public class PresidentActionAttribute : SubClassAttribute, IHasDescriptionAttribute
    {
        public ActionType type { get; private set; }
        public string description { get; private set; }

        public PresidentActionAttribute(ActionType type) : base(type) {
            this.type = type;
        }

        /// <summary>
        /// Chains to the one-argument constructor, so type is set before the description. With only
        /// that constructor, description stays null.
        /// </summary>
        public PresidentActionAttribute(ActionType type, string description) : this(type) {
            this.description = description;
        }
    }
}
