/*
 * Holds one text in eight languages and returns the entry for
 * LanguageManager.Instance.currentLanguage, falling back to the English text when that entry is
 * null or empty. It deserializes either from a plain string, which fills every language, or from a
 * dictionary keyed by language code. It serializes back to the same shape. An implicit conversion
 * lets it be used wherever a string is expected.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models.Defs;
using System;

namespace President.Models
{
    /// <summary>
    /// 多言語に対応させるのに使うデータモデル
    /// </summary>
    [Describe("")]
    public class TranslateModel : IValidatable, IObjSerializable, IObjDeserializable
    {
        public TranslateModel(string ja, string en, string ch, string kr, string fr, string it, string de, string es)
        {
            m_ja = ja;
            m_en = en;
            m_ch = ch;
            m_kr = kr;
            m_fr = fr;
            m_it = it;
            m_de = de;
            m_es = es;
        }

        /// <summary>
        /// Fills every language with the same text but leaves m_fromString false, so this instance
        /// serializes as a full dictionary.
        /// </summary>
        public TranslateModel(string str) : this(str,str,str,str,str,str,str,str) { }

        public TranslateModel() { }

        protected string m_ja;
        protected string m_en;
        [TemporaryOptional]
        protected string m_ch;
        [TemporaryOptional]
        protected string m_kr;
        protected string m_fr;
        protected string m_it;
        protected string m_de;
        protected string m_es;
        /// <summary>
        /// Set only by string deserialization; it makes Serialize emit a single string again.
        /// </summary>
        private bool m_fromString;


        #region Accessors

        protected string ja
        {
            get{ return m_ja; }
        }

        public string en
        {
            get{ return m_en; }
        }

        protected string ch
        {
            get{ return m_ch; }
        }

        protected string kr
        {
            get{ return m_kr; }
        }

        protected string fr
        {
            get{ return m_fr; }
        }

        public string it
        {
            get{ return m_it; }
        }

        protected string de
        {
            get{ return m_de; }
        }

        protected string es
        {
            get{ return m_es; }
        }

        public string Value
        {
            get
            {
                // Example: with French selected and m_fr null, m_en is returned; when both are
                // null or empty, m_en is returned as it is.
                return !string.IsNullOrEmpty(GetValue()) ? GetValue() : GetDefaultValue();
            }
        }

        #endregion
        #region Serialization

        private static DicKey __ja = new DicKey("ja");
        private static DicKey __en = new DicKey("en");
        private static DicKey __ch = new DicKey("ch");
        private static DicKey __kr = new DicKey("kr");
        private static DicKey __fr = new DicKey("fr");
        private static DicKey __it = new DicKey("it");
        private static DicKey __de = new DicKey("de");
        private static DicKey __es = new DicKey("es");

        /// <summary>
        /// デシリアライズ
        /// IObjDeserializable
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="o"></param>
        void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
        {
            // A plain string assigns every language, so lookups give the same text whatever the
            // current language.
            if ( o.isString )
            {
                m_ja = m_en = m_ch = m_kr = m_it = m_fr = m_de = m_es = o.stringValue;
                m_fromString = true;
            }

            {
                // Checked separately from the string case. A dictionary input reads ja and en
                // unconditionally and the other six only when their keys exist, so absent
                // languages keep their previous value, null on a fresh instance.
                var obj = o;
                if ( obj.isDictionary )
                {
                    // Each Push is matched by a Pop before the next key is read.
                    m_ja = obj.Push(__ja).stringValue; obj.Pop();
                    m_en = obj.Push(__en).stringValue; obj.Pop();
                    if ( obj.ContainsKey(__ch))
                    {
                        m_ch = obj.Push(__ch).stringValue; obj.Pop();
                    }
                    if ( obj.ContainsKey(__kr) )
                    {
                        m_kr = obj.Push(__kr).stringValue; obj.Pop();
                    }
                    if ( obj.ContainsKey(__fr) )
                    {
                        m_fr = obj.Push(__fr).stringValue; obj.Pop();
                    }
                    if ( obj.ContainsKey(__it) )
                    {
                        m_it = obj.Push(__it).stringValue; obj.Pop();
                    }
                    if ( obj.ContainsKey(__de) )
                    {
                        m_de = obj.Push(__de).stringValue; obj.Pop();
                    }
                    if ( obj.ContainsKey(__es) )
                    {
                        m_es = obj.Push(__es).stringValue; obj.Pop();
                    }
                }
            }
        }

        /// <summary>
        /// シリアライズ
        /// IObjSerializable
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        object IObjSerializable.Serialize(SerializationContext ctx)
        {
            // Values read from a string are equal in every language, so writing only m_en
            // reproduces the same input shape.
            if ( m_fromString )
            {
                return m_en;
            }
            // Writes all eight keys, including null entries for languages that were never set.
            var dic = new Dictionary<string, object>();
            dic["ja"] = m_ja;
            dic["en"] = m_en;
            dic["ch"] = m_ch;
            dic["kr"] = m_kr;
            dic["fr"] = m_fr;
            dic["it"] = m_it;
            dic["de"] = m_de;
            dic["es"] = m_es;
            return dic;
        }

        #endregion

        public static TranslateModel Empty()
        {
            // Unlike the parameterless constructor, every language is string.Empty, so Value
            // yields an empty string rather than null.
            return new TranslateModel(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        private string GetValue()
        {
            switch ( LanguageManager.Instance.currentLanguage )
            {
                case Language.ja:
                    return m_ja;
                case Language.en:
                    return m_en;
                case Language.ch:
                    return m_ch;
                case Language.kr:
                    return m_kr;
                case Language.fr:
                    return m_fr;
                case Language.it:
                    return m_it;
                case Language.de:
                    return m_de;
                case Language.es:
                    return m_es;
                default:
                    // Any language not listed uses English.
                    return m_en;
            }
        }

        private string GetDefaultValue()
        {
            return m_en;
        }

        public virtual void Validate ()
        {
            if( m_ja is string ) {}
        }

        /// <summary>
        /// Describes the same eight keys as the dictionary form, each typed as string.
        /// </summary>
        public static object GetSchema()
        {
            var ret = new Dictionary<string, System.Type>();
            ret.Add( "ja", typeof(string) );
            ret.Add( "en", typeof(string) );
            ret.Add( "ch", typeof(string) );
            ret.Add( "kr", typeof(string) );
            ret.Add( "fr", typeof(string) );
            ret.Add( "it", typeof(string) );
            ret.Add( "de", typeof(string) );
            ret.Add( "es", typeof(string) );
            return ret;
        }

        public static implicit operator string(TranslateModel model)
        {
            // A null model converts to a null string instead of throwing.
            if ( model == null ) return null;
            return model.Value;
        }
    	
    }
}
