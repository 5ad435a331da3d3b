/*
 * Holds a set of translatable chat templates loaded from a keyed dictionary, plus fixed Refs for
 * two chat defs.
 */
using UnityEngine;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class ChatDef : Def<ChatDef>, IStaticSerializable
	{
		[SerializableField("templates")]
		protected TranslateModel[] m_templates;
		static DicKey __m_templates = new DicKey("templates");
		static DicKey __m_id = new DicKey("id");
		static DicKey __m_compatibleVersion = new DicKey("v");
		void IStaticSerializable.Deserialize ( SerializationContext ctx, IDeserializationRoot dic ) {
			IDeserializationRoot __obj__;
			__obj__ = dic.Push ( __m_templates );
			IDeserializationRoot __list__ = __obj__;
			// An entry that is not a list gives a null array rather than an empty one; otherwise
			// the array is sized from listCount and filled by index.
			if ( !__list__.isList ) {
				this.m_templates = null;
			}
			else {
				this.m_templates = new TranslateModel[__list__.listCount];
				for ( int i = 0; i < this.m_templates.Length; i++ ) {
					__list__.Push ( i );
					TranslateModel __item__ = (TranslateModel)( ObjSerializer.DeserializeIObjSerializable ( ctx, typeof ( TranslateModel ), __list__ ) );
					__list__.Pop ();
					this.m_templates[i] = __item__;
				}
			}
			dic.Pop ();
			__obj__ = dic.Push ( __m_id );
			this.m_id = new XorInt ( __obj__.intValue, ctx );
			dic.Pop ();
			if ( dic.TryPush ( __m_compatibleVersion ) ) {
				__obj__ = dic;
				this.m_compatibleVersion = new XorInt ( __obj__.intValue, ctx );
				dic.Pop ();
			}
		}

		/// <summary>
		/// Each access creates a fresh Ref, to id 1 for social or id 2 for multi.
		/// </summary>
		public static Ref social { get { return new Ref(1); } }
		public static Ref multi { get { return new Ref(2); } }

		public TranslateModel[] templates { get { return this.m_templates; } }
	}
}
