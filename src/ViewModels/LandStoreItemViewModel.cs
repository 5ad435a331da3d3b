using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// ショップの土地 (区画の拡張) 一つの ViewModel
	/// </summary>
	public class LandStoreItemViewModel : StoreItemViewModel
	{
		public LandStoreItemViewModel(UserModel user, StoreLandDef item, Features features) : base(user, item, features)
		{
		}

		public StoreLandDef land { get { return (StoreLandDef)m_item; } }

		/// <summary>
		/// The land is made in code (ConstantsDef.landDef) and asks for no VIP level.
		/// </summary>
		public override bool insufficientVipLevel { get { return false; } }
	}
}
