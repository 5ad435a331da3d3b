/*
 * Holds two keyframe tables for buyouts, one mapping building value to a price rate and one
 * mapping success rate to a price rate. Each table is turned into a Unity AnimationCurve on first
 * use. Price lookups evaluate those curves directly, while the reverse lookup from a price rate
 * back to a success rate searches the success curve by bisection. CurveKeyframeModel carries one
 * keyframe and round-trips it as a four-float list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class BuyoutRateDef : Def<BuyoutRateDef>, IStaticSerializable
	{
		[SerializableField("priceRate")]
		protected List<CurveKeyframeModel> m_priceRate;
		[SerializableField("successRate")]
		protected List<CurveKeyframeModel> m_successRate;

		static DicKey __m_priceRate = new DicKey("priceRate");
		static DicKey __m_successRate = new DicKey("successRate");
		static DicKey __m_id = new DicKey("id");
		static DicKey __m_compatibleVersion = new DicKey("v");
		void IStaticSerializable.Deserialize ( SerializationContext ctx, IDeserializationRoot dic ) {
			IDeserializationRoot __obj__;
			__obj__ = dic.Push ( __m_priceRate );
			// A null entry gives a null list; otherwise each element is pushed by index, read as a
			// CurveKeyframeModel and popped before the next one.
			IDeserializationRoot __list__ = __obj__;
			if ( __list__.isNull ) {
				this.m_priceRate = null;
			}
			else {
				int __count__ = __list__.listCount;
				this.m_priceRate = new List<CurveKeyframeModel> ( __count__ );
				for ( int i = 0; i < __count__; i++ ) {
					__list__.Push ( i );
					CurveKeyframeModel __item__ = (CurveKeyframeModel)( ObjSerializer.DeserializeIObjSerializable ( ctx, typeof ( CurveKeyframeModel ), __list__ ) );
					__list__.Pop ();
					this.m_priceRate.Add ( __item__ );
				}
			}
			dic.Pop ();
			__obj__ = dic.Push ( __m_successRate );
			IDeserializationRoot __list__0 = __obj__;
			if ( __list__0.isNull ) {
				this.m_successRate = null;
			}
			else {
				int __count__0 = __list__0.listCount;
				this.m_successRate = new List<CurveKeyframeModel> ( __count__0 );
				for ( int i = 0; i < __count__0; i++ ) {
					__list__0.Push ( i );
					CurveKeyframeModel __item__ = (CurveKeyframeModel)( ObjSerializer.DeserializeIObjSerializable ( ctx, typeof ( CurveKeyframeModel ), __list__0 ) );
					__list__0.Pop ();
					this.m_successRate.Add ( __item__ );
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

		public List<CurveKeyframeModel> priceRate { get { return this.m_priceRate; } }
		public List<CurveKeyframeModel> successRate { get { return this.m_successRate; } }

		/// <summary>
		/// Built once from m_priceRate and then cached, so later edits to that list do not reach
		/// the curve.
		/// </summary>
		protected AnimationCurve m_priceCurve;
		protected AnimationCurve priceCurve {
			get {
				if ( m_priceCurve == null ) {
					m_priceCurve = CreateCurve ( m_priceRate );
				}
				return m_priceCurve;
			}
		}

	protected AnimationCurve m_successCurve;
		protected AnimationCurve successCurve {
			get {
				if (m_successCurve == null) {
					m_successCurve = CreateCurve(m_successRate);
				}
				return m_successCurve;
			}
		}

		/// <summary>
		/// 建物の価値から価格レートを取得する
		/// </summary>
		/// <returns>価格から求めたレート</returns>
		public float GetPriceRateWithBuildingValue(float buildingValue) {
			return priceCurve.Evaluate(buildingValue);
		}

		/// <summary>
		/// 成功率から価格レートを取得する
		/// </summary>
		/// <returns>成功率から求めたレート</returns>
		public float GetPriceRateWithSuccessRate(float successRate) {
			return successCurve.Evaluate(successRate);
		}

		/// <summary>
		/// 価格レートから成功率を取得する（二分法で近似計算）
		/// </summary>
		/// <returns>成功率（0-1）</returns>
		public float GetSuccessRateWithPriceRate(float priceRate) {
			float min = 1;
			float max = 0;
			// min starts at 1 and max at 0 so that the scan narrows them to the lowest and highest
			// keyframe times; with an empty table they stay 1 and 0.
			foreach(var r in successRate) {
				if(r.time < min){
					min = r.time;
				}
				if (r.time > max) {
					max = r.time;
				}
			}
			const int COUNT = 10;
			float rate = (min + max) * 0.5f;
			// Ten halving steps: with keys at 0 and 1 the search starts at 0.5, moves to 0.25 if
			// the curve there exceeds priceRate or to 0.75 otherwise, and ends within about 1/1024
			// of the crossing. This finds the crossing only where the curve rises with time.
			for (int i = 0; i < COUNT; i++)
			{
				var value = successCurve.Evaluate(rate);
				if (value > priceRate)
				{
					max = rate;
					rate = (min + rate) * 0.5f;
				}
				else
				{
					min = rate;
					rate = (max + rate) * 0.5f;
				}
			}
			return rate;
		}

		AnimationCurve CreateCurve(List<CurveKeyframeModel> rates) {
			AnimationCurve curve = new AnimationCurve();
			// Keys are added in list order; AnimationCurve.AddKey keeps them sorted by time.
			foreach(var r in rates) {
				curve.AddKey(r.CreateKeyframe());
			}
			return curve;
		}
	}

	public class CurveKeyframeModel : IObjSerializable, IObjDeserializable {
		public CurveKeyframeModel() {
		}

		public CurveKeyframeModel(float time, float value, float inTangent, float outTangent) {
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public CurveKeyframeModel(Keyframe f) : this(f.time, f.value, f.inTangent, f.outTangent) {
		}

		public CurveKeyframeModel(CurveKeyframeModel rate) : this(rate.time, rate.value, rate.inTangent, rate.outTangent) {
		}

		/// <summary>
		/// Written as [time, value, inTangent, outTangent]; Deserialize reads the same positions
		/// back.
		/// </summary>
		object IObjSerializable.Serialize(SerializationContext ctx) {
			List<float> l = new List<float>();
			l.Add(time);
			l.Add(value);
			l.Add(inTangent);
			l.Add(outTangent);
			return ObjSerializer.Serialize(l, ctx);
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o) {
			// An entry that is not a list is ignored, which leaves all four values at 0.
			if (o.isList) {
				List<float> l = ObjSerializer.Deserialize<List<float>>(o, ctx);
				time = l[0];
				value = l[1];
				inTangent = l[2];
				outTangent = l[3];
			}
		}

		public float time { get; private set; }
		public float value { get; private set; }
		public float inTangent { get; private set; }
		public float outTangent { get; private set; }
		public int tangentMode { get; private set; }

		/// <summary>
		/// Builds the Keyframe from time, value and both tangents.
		/// </summary>
		public Keyframe CreateKeyframe() {
			return new Keyframe(time, value, inTangent, outTangent);
		}
	}
}
