using System;
using UnityEngine;
using President.Views;

/// <summary>
/// 誕生日 (年・月) の入力画面。年と月はそれぞれのスピナーの項目を押して選ぶ。
/// 0 はまだ選ばれていないことを表す
/// </summary>
[UnselectGrid]
public class BirthPanel : BasicPanel
{
	[SerializeField] Spinner m_yearSpinner;
	[SerializeField] Spinner m_monthSpinner;

	/// <summary>
	/// Year shown by the first item of the year spinner.
	/// </summary>
	[SerializeField] int m_firstYear = 1900;

	public int year { get; private set; }
	public int month { get; private set; }

	/// <summary>
	/// Shows the given birthday; DateTime.MinValue leaves both fields unchosen.
	/// </summary>
	public void Set(DateTime birthday)
	{
		if (birthday == DateTime.MinValue) {
			year = 0;
			month = 0;
			return;
		}

		year = birthday.Year;
		month = birthday.Month;
		if (m_yearSpinner != null) m_yearSpinner.ScrollTo(year - m_firstYear, true);
		if (m_monthSpinner != null) m_monthSpinner.ScrollTo(month - 1, true);
	}

	void OnSelectYear(Button b)
	{
		var item = b.GetComponent<SpinnerItem>();
		year = m_firstYear + item.index;
		m_yearSpinner.ScrollTo(item.index, false);
	}

	void OnSelectMonth(Button b)
	{
		var item = b.GetComponent<SpinnerItem>();
		month = item.index + 1;
		m_monthSpinner.ScrollTo(item.index, false);
	}
}
