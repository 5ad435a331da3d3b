/*
 * Wraps a Unity Color, converts it to and from a four-integer serialized form, and renders it as a
 * hex string for rich-text color tags. Serialization writes a list in r, g, b, a order.
 * Deserialization accepts either that list or a dictionary keyed r, g, b, a. colorFormat caches
 * its hex text on the first read, so later changes to color do not show up in it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace President.Models
{
    public class ColorModel : IObjSerializable, IObjDeserializable
    {
        public Color color;
        protected bool isColorValid = false;
        /// <summary>
        /// Cache for colorFormat; it stays null until the first read.
        /// </summary>
        protected string m_colorFormat;

        public ColorModel()
        {
        }

        public ColorModel(int a, int r, int g, int b)
        {
            // Color32 takes its arguments in r, g, b, a order, so they are passed in that order
            // here.
            color = new Color32((byte)r, (byte)g, (byte)b, (byte)a);
        }

        public ColorModel(Color color)
        {
            this.color = color;
        }

        /// <summary>
        /// Keys read when the serialized color is a dictionary rather than a list.
        /// </summary>
        static DicKey __r = new DicKey("r");
        static DicKey __g = new DicKey("g");
        static DicKey __b = new DicKey("b");
        static DicKey __a = new DicKey("a");

        object IObjSerializable.Serialize(SerializationContext ctx)
        {
            // Converting to Color32 gives 0-255 byte channels, so the list holds whole numbers.
            Color32 c = color;
            List<object> l = new List<object>();

            l.Add(c.r);
            l.Add(c.g);
            l.Add(c.b);
            l.Add(c.a);

            return ObjSerializer.Serialize(l, ctx);
        }

        void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
        {
            // Starting value, kept when the input is neither a dictionary nor a list.
            Color32 c = new Color32(1, 1, 1, 1);
            if( o.isDictionary ){
                IDeserializationRoot root = o;

                // Each key is pushed, read and popped in turn, so the cursor is back on the
                // dictionary before the next key is read.
                c.r = (byte)ObjSerializer.Deserialize<int>( root.Push( __r ) , ctx);
                root.Pop();
                c.g = (byte)ObjSerializer.Deserialize<int>( root.Push( __g ) , ctx);
                root.Pop();
                c.b = (byte)ObjSerializer.Deserialize<int>( root.Push( __b ) , ctx);
                root.Pop();
                c.a = (byte)ObjSerializer.Deserialize<int>( root.Push( __a ) , ctx);
                root.Pop();
            }else if( o.isList ){
                // Expects at least four entries, in r, g, b, a order. In an unchecked context, the
                // int-to-byte casts keep only the low eight bits.
                List<int> colorValues = ObjSerializer.Deserialize< List<int> >( o , ctx);
                c.r = (byte)colorValues[0];
                c.g = (byte)colorValues[1];
                c.b = (byte)colorValues[2];
                c.a = (byte)colorValues[3];
            }
            color = c;
        }

        /// <summary>
        /// アルファ込のColorFormatを取得する
        /// </summary>
        /// <returns>The color format.</returns>
        public string colorFormat
        {
            get
            {
                if (m_colorFormat == null)
                {
                    var color = (Color32)this.color;
                    // Example: opaque red (255, 0, 0, 255) becomes "#ff0000ff".
                    m_colorFormat = string.Format("#{0:x2}{1:x2}{2:x2}{3:x2}",
                                                  color.r, color.g, color.b,
                                                  color.a
                                                 );
                }

                return m_colorFormat;
            }
        }

        public string colorMarkUpFormat
        {
            // The doubled braces leave a literal {0}, so the result is itself a format string,
            // such as "<color=#ff0000ff>{0}</color>".
            get { return string.Format("<color={0}>{{0}}</color>", colorFormat); }
        }

        /// <summary>
        /// スキーマを返す。
        /// </summary>
        /// <returns></returns>
        public static object GetSchema()
        {
            // Matches the list form written by Serialize.
            return typeof(List<int>);
        }
    }
}
