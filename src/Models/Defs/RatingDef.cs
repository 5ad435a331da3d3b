/*
 * Configures one leaderboard rating: its localized name and class name, the number of stars it
 * needs, the points for moving up and down, and two image file names. Deserialize fills every
 * field from a serialized node; only starNum and the version key are optional. All properties have
 * public setters, so loaded values can be overwritten afterwards.
 */
using UnityEngine;

namespace President.Models.Defs
{
    /// <summary>
    /// leaderboard rating configuration
    /// </summary>
    [StaticSerializable("Rating", NeedValidation = false, Compress = true)]
    public class RatingDef : Def<RatingDef>, IStaticSerializable
    {
        /// <summary>
        /// rating name
        /// </summary>
        [SerializableField("name")]
        protected TranslateModel m_name;

        /// <summary>
        /// class name
        /// </summary>
        [SerializableField("className")]
        protected TranslateModel m_className;

        /// <summary>
        /// stars needed to get the rating
        /// </summary>
        [SerializableField("starNum"), Optional]
        protected XorInt m_starNum = 0;

        /// <summary>
        /// Keys read by Deserialize, one for each serialized field plus the base id and version
        /// keys.
        /// </summary>
        private static DicKey m_name_scr_i = new DicKey("name");
        private static DicKey m_className_scr_i = new DicKey("className");
        private static DicKey m_starNum_scr_i = new DicKey("starNum");
        private static DicKey m_upPoint_scr_i = new DicKey("upPoint");
        private static DicKey m_downPoint_scr_i = new DicKey("downPoint");
        private static DicKey m_fileName_scr_i = new DicKey("fileName");
        private static DicKey m_fileNameBig_scr_i = new DicKey("fileNameBig");

        private static DicKey m_id_scr_i = new DicKey("id");
        private static DicKey m_compatibleVersion_scr_i = new DicKey("v");

        /// <summary>
        /// Gets the name.
        /// </summary>
        public TranslateModel name
        {
            get
            {
                return this.m_name;
            }

            set
            {
                this.m_name = value;
            }
        }

        /// <summary>
        /// Gets the class name.
        /// </summary>
        /// <value>The class name.</value>
        public TranslateModel className
        {
            get
            {
                return this.m_className;
            }

            set
            {
                this.m_className = value;
            }
        }

        /// <summary>
        /// Gets the star number.
        /// </summary>
        public int starNum
        {
            get
            {
                // The XorInt field is converted to int when read, and the setter builds it back
                // from an int.
                return this.m_starNum;
            }

            set
            {
                this.m_starNum = value;
            }
        }

        /// <summary>
        /// Gets the point of up_rank.
        /// </summary>
        [SerializableField("upPoint")]
        protected XorInt m_upPoint = 0;

        /// <summary>
        /// Get the point for (up_rank).
        /// </summary>
        public int upPoint
        {
            get
            {
                // upPoint and downPoint default to 0, but Deserialize always overwrites them
                // because their keys are required.
                return this.m_upPoint;
            }

            set
            {
                this.m_upPoint = value;
            }
        }

        /// <summary>
        /// Gets the point of down_rank.
        /// </summary>
        [SerializableField("downPoint")]
        protected XorInt m_downPoint = 0;

        /// <summary>
        /// Gets the point (down_rank).
        /// </summary>
        public int downPoint
        {
            get
            {
                return this.m_downPoint;
            }

            set
            {
                this.m_downPoint = value;
            }
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        [SerializableField("fileName")]
        protected TranslateModel m_fileName;

        /// <summary>
        /// Get or set the file.
        /// </summary>
        public TranslateModel fileName
        {
            get
            {
                return this.m_fileName;
            }

            set
            {
                this.m_fileName = value;
            }
        }

        /// <summary>
        /// Gets the name of the big image file.
        /// </summary>
        [SerializableField("fileNameBig")]
        protected TranslateModel m_fileNameBig;

        /// <summary>
        /// Gets or sets the big image.
        /// </summary>
        public TranslateModel fileNameBig
        {
            get
            {
                return this.m_fileNameBig;
            }

            set
            {
                this.m_fileNameBig = value;
            }
        }

        /// <summary>
        /// Reads name, className, starNum, upPoint, downPoint, fileName, fileNameBig, id and
        /// version in that order. Each key is pushed and then popped back to the def's node.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot child;
            child = dic.Push(m_name_scr_i);
            m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), child);
            dic.Pop();

            child = dic.Push(m_className_scr_i);
            m_className = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), child);
            dic.Pop();

            // If "starNum" is absent, the field keeps its initializer value of 0.
            if (dic.TryPush(m_starNum_scr_i))
            {
                child = dic;
                m_starNum = new XorInt(child.intValue, ctx);
                dic.Pop();
            }

            // upPoint and downPoint are read with Push rather than TryPush, so unlike starNum both
            // keys must be present.
            child = dic.Push(m_upPoint_scr_i);
            m_upPoint = new XorInt(child.intValue, ctx);
            dic.Pop();

            child = dic.Push(m_downPoint_scr_i);
            m_downPoint = new XorInt(child.intValue, ctx);
            dic.Pop();

            // Both image file names are required keys and are read as TranslateModel values, just
            // like the two names.
            child = dic.Push(m_fileName_scr_i);
            m_fileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), child);
            dic.Pop();

            child = dic.Push(m_fileNameBig_scr_i);
            m_fileNameBig = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), child);
            dic.Pop();

            child = dic.Push(m_id_scr_i);
            m_id = new XorInt(child.intValue, ctx);
            dic.Pop();
            // The version key "v" is optional, while "id" above is required.
            if (dic.TryPush(m_compatibleVersion_scr_i))
            {
                child = dic;
                m_compatibleVersion = new XorInt(child.intValue, ctx);
                dic.Pop();
            }
        }
    }
}
