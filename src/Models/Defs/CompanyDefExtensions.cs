//システム系
using UnityEngine;

namespace President.Models.Defs
{
	public static class CompanyDefExtensions
	{
		/// <summary>
		/// Compares the user's company id with the fixed Bill id.
		/// </summary>
		public static bool IsBillCompany(this UserModel user)
		{
			return user.company.id == CompanyDef.Bill.id;
		}

		public static bool IsZachCompany(this UserModel user)
		{
			return user.company.id == CompanyDef.Zach.id;
		}

		/// <summary>
		/// Any user not on Bill, including one on some other company, gets Zach's secretary name
		/// key.
		/// </summary>
		public static string GetSecretaryName(this UserModel user)
		{
			var id = user.IsBillCompany()
			         ? Message.Common_msg.pop_sec_name_Bill
			         : Message.Common_msg.pop_sec_name_Zach;
			return GameString.GetString(id);
		}
	}
}
