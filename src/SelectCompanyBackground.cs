using System;
using UnityEngine;

/// <summary>
/// 会社選択の背景 (Common/SelectCompanyBackground)。選択の間だけ置かれる
/// </summary>
public class SelectCompanyBackground : MonoBehaviour
{
	public static SelectCompanyBackground Instance { get; private set; }

	[SerializeField] Animator m_animator;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	/// <summary>
	/// Starts the background; onReady runs once it is in place.
	/// </summary>
	public void Setup(Action onReady)
	{
		if (m_animator != null) m_animator.Play("start");
		if (onReady != null) onReady();
	}

	public void Cleanup()
	{
		if (m_animator != null) m_animator.enabled = false;
	}
}
