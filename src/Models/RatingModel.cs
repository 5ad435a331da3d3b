/*
 * Holds a rating definition with a point value. It can copy both from another model and resolves
 * the rating's icons from the definition's file names.
 */
using President.Models.Defs;

namespace President.Models {
	public class RatingModel : ModelBase {
		[SerializableField("id")]
		Def<RatingDef>.Ref m_def;

		[SerializableField("point")]
		protected XorInt m_point = (XorInt)0;

		public RatingModel() {
		}

		public RatingDef def {
			get { return m_def.Value; }
		}

		public int point {
			get { return m_point; }
			set { m_point = (XorInt)value; }
		}

		public void UpdateModel(RatingModel model) {
			m_def = model.def.Reference;
			m_point = new XorInt(model.point);
		}

		/// <summary>
		/// Points the model at definition id i, which defaults to 1, and returns the model for
		/// chaining. The point value is left unchanged.
		/// </summary>
		public RatingModel SetDummy(int i=1) {
			m_def = new Def<RatingDef>.Ref(i);
			return this;
		}

		public SpriteRepresentation GetIconBig() {
			return GetIconBig(def);
		}

		public static SpriteRepresentation GetIconBig(RatingDef def) {
			var rep = SpriteRepresentation.Rate(def.fileNameBig);
			return rep;
		}

		public SpriteRepresentation GetIcon() {
			var rep = SpriteRepresentation.Rate(def.fileName);
			return rep;
		}
	}
}
