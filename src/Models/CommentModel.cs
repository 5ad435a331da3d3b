/*
 * Holds a one-line comment text that falls back to a localized fixed phrase when no text is set.
 * The fallback applies both to a null field and to a null model converted to string.
 */
namespace President.Models
{
    [Describe("一言コメント用")]
    public class CommentModel : IObjSerializable, IObjDeserializable
    {
        public CommentModel(string text)
        {
            m_value = text;
        }

        public CommentModel ()
        {
        }

        void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
        {
            // Non-string input leaves m_value null, so Value then yields the fixed phrase.
            if (o.isString)
            {
                m_value = o.stringValue;
            }
        }

        object IObjSerializable.Serialize(SerializationContext ctx)
        {
            // Writes the fallback phrase, not null, when no text was set.
            return Value;
        }

        public string Value
        {
            get
            {
                return m_value ?? GameString.GetString(Message.Common_msg.COMMENT_FIXED_PHRASE);
            }
        }

        public static CommentModel Empty()
        {
            // An empty string is not null, so this model reads back as empty text rather than as
            // the fixed phrase.
            return new CommentModel(string.Empty);
        }

        /// <summary>
        /// 文字列を返す。
        /// </summary>
        /// <returns></returns>
        public static object GetSchema()
        {
            return typeof(string);
        }

        public static implicit operator string(CommentModel model)
        {
            if (model == null)
            {
                return GameString.GetString(Message.Common_msg.COMMENT_FIXED_PHRASE);
            }
            else
            {
                return model.Value;
            }
        }

        protected string m_value;
    }
}
