using System;

using UnityEngine;

using C = Message.Common_msg;

namespace President.Models
{
	/// <summary>
	/// コンディションの抽象クラス
	/// </summary>
	[SuperClass(typeof(ConditionType), "type", SuperClassAttribute.Type.STRING)]
	public abstract partial class Condition : IValidatable
	{
		/// <summary>
		/// 条件ID
		/// </summary>
		[Optional(notNull = true)]
		[SerializableField("id")]
		public int id;

		/// <summary>
		/// 判定値
		/// </summary>
		[Optional]
		[SerializableField("value")]
		protected XorInt m_value = 1;
		/// <summary>
		/// Defaults to 1 when the master data omits value.
		/// </summary>
		public int value { get { return this.m_value; } }

		/// <summary>
		/// When true, IsValid compares the stored progress value instead of the live current value.
		/// </summary>
		[Optional]
		[SerializableField("incrementable")]
		public bool incrementable;

		/// <summary>
		/// 条件専用ロガー
		/// </summary>
		public static Logger logger = new Logger("ingame.mission");

        /// <summary>
        /// 目標値を返す
        /// </summary>
		public virtual int GetTargetValue()
		{ 
			return this.value;
		}

		/// <summary>
		/// 進捗を計算する
		/// </summary>
		public virtual void Progress(object param, MissionConditionProgressModel model)
		{
			// 基本的には何もしない
		}

		/// <summary>
		/// 進捗を計算できるかどうかを返す
		/// </summary>
		public virtual bool CanProgress(object param)
		{
			// Subclasses that do not override CanProgress accept progress only when incrementable
			// is set.
			return this.incrementable;
		}

		/// <summary>
		/// 説明文を返す
		/// </summary>
		public virtual string GetDescription()
		{ 
			return string.Empty;
		}

		/// <summary>
		/// スキル報酬で使われるコンディションの文言
		/// </summary>
		public virtual string GetSkillDescription()
		{
			return string.Empty;
		}

		/// <summary>
		/// 進捗文を返す
		/// </summary>
		public virtual string GetProgressDescription(MissionModel mission)
		{
			return string.Empty;
		}
		
		/// <summary>
		/// 条件説明のためのアイコンを返す
		/// </summary>
		public virtual SpriteRepresentation GetIcon()
		{
			return null;
		}
		
		/// <summary>
		/// valueを変更したあとにデータが正しいか検証する
		/// </summary>
		public virtual void Validate()
		{
		}

		/// <summary>
		/// IBuildingEffect に効果等を及ぼし得る場合に true を返す(UIは止まるのでコストは高くても良い)
		/// </summary>
		public virtual bool IsEffected(BuildingModel self, BuildingModel target)
		{
			return false;
		}
	}

	/// <summary>
    /// コンディションの抽象クラス（ジェネリック版）
    /// </summary>
    public abstract partial class Condition<T> : Condition
    {
    	/// <summary>
    	/// 現在の値を返す
        /// </summary>
        public abstract int GetCurrentValue(T model);
        
        /// <summary>
        /// 条件を満たしているかを返す
        /// </summary>
        public bool IsValid(T model, MissionConditionProgressModel progress)
        {
        	// Progress is used only when incrementable and a progress record is given; a null
        	// progress falls back to the live value.
        	if (this.incrementable && progress != null)
        	{
        		// Progress without a valid start value never counts as met, however large its
        		// value is.
        		return progress.hasValidStartValue && progress.value >= this.GetTargetValue(); 
        	}
        	else
        	{
        		// Met when the current value reaches or passes the target; with the default value
        		// of 1, any current value of 1 or more meets it.
        		return this.GetCurrentValue(model) >= this.GetTargetValue();
        	}
        }
		
		/// <summary>
		/// 経過参照なしで判定する(生産中の施設に使ってはならない)
		/// </summary>
		public bool IsValidWithoutProgress(T model)
		{
			// Always uses the live value, because progress is passed as null.
			return this.IsValid(model, null);
		}
    }

	/// <summary>
	/// ユーザー状態に対する抽象コンディションクラス
	/// </summary>
    public abstract partial class TargetUserCondtion : Condition<UserModel>
    {
    }
}
