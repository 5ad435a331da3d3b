/*
 * Stores a building held in storage as a building id, a level and a count, and sorts such entries
 * by a fixed list of yes/no traits. def looks up the building parameter definition from the id and
 * level on each access. CompareTo checks the traits in order, and the first trait that differs
 * decides the result.
 */
namespace President.Models
{
	using System;
	using System.Collections.Generic;
	using President.Models.Defs;

	public class StorageBuildingModel : ModelBase, IHasBuildingParameter, IComparable<StorageBuildingModel>
	{
		[SerializableField( "buildingId" )]
		protected Def<Defs.BuildingDef>.Ref m_def;

		[SerializableField( "level" )]
		protected XorInt m_level;

		/// <summary>
		/// Defaults to 1 when the data has no count.
		/// </summary>
		[Optional]
		[SerializableField( "count" )]
		public XorInt count = 1;

		public StorageBuildingModel()
		{
		}

		public StorageBuildingModel( BuildingModel model )
		{
			m_def = model.buildingParam.building.Reference;
			m_level = model.buildingParam.level;
			count = 1;
		}

		public StorageBuildingModel( Defs.BuildingParameterDef def , int num )
		{
			m_def = def.building.Reference;
			m_level = def.level;
			count = num;
		}

		Defs.BuildingParameterDef IHasBuildingParameter.buildingParam {
			get { return def; }
		}
		public Defs.BuildingParameterDef def {
			get { return Defs.BuildingParameterDef.Get( m_def.Value , m_level ); }
		}
		public Defs.BuildingParameterDef building {
			get { return def; }
		}

		/// <summary>
		/// At each step, true sorts before false. The order is roads first, then electricity,
		/// water, people and coin suppliers, then buildings that generate or produce items, then
		/// non-prevention buildings. Entries that are equal on all of these compare as 0.
		/// </summary>
		public int CompareTo( StorageBuildingModel model )
		{
			var val = 0;
			foreach( var item in CompareList( model ) )
			{
				val = BoolCompare( item.first , item.second );
				if( val != 0 ) { return val; }
			}
			return 0;
		}

		/// <summary>
		/// Returns -1 when only a is true, 1 when only b is true, and 0 otherwise; for example, a
		/// road against a non-road gives -1.
		/// </summary>
		private int BoolCompare( bool a , bool b )
		{
			if( a && !b ) { return -1; }
			if( !a ) { if( b ) { return 1; } }
			return 0;
		}

		/// <summary>
		/// Yields the pairs lazily, so CompareTo stops evaluating traits once one of them differs.
		/// </summary>
		private IEnumerable<ComparePair> CompareList( StorageBuildingModel model )
		{
			yield return new ComparePair( def.building.isKindOfRoad , model.def.building.isKindOfRoad );

			yield return new ComparePair(
			this.IsElectricitySupplier() , model.IsElectricitySupplier() );

			yield return new ComparePair(
			this.IsWaterSupplier() , model.IsWaterSupplier() );

			yield return new ComparePair(
			this.IsPeopleSupplier() , model.IsPeopleSupplier() );

			yield return new ComparePair(
			this.IsCoinSupplier() , model.IsCoinSupplier() );

			yield return new ComparePair(
			def.HasGenerateItem() || def.HasProductItem() ,
			model.def.HasGenerateItem() || model.def.HasProductItem() );

			yield return new ComparePair(
			!def.building.type.isPrevention , !model.def.building.type.isPrevention );
		}

		public class ComparePair
		{
			public bool first;
			public bool second;

			public ComparePair( bool f , bool s )
			{
				first = f;
				second = s;
			}
		}
	}
}
