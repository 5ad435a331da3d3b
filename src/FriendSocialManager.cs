using System.Linq;
using UnityEngine;
using President;
using President.Grid;
using President.Models;

/// <summary>
/// The social side of a visit to a friend's city: finds the visitors of the session by user id
/// and passes them, and the chat log, what the other players do (messages, typing, capsules).
/// </summary>
public class FriendSocialManager : SingletonBehaviour<FriendSocialManager>
{
	[SerializeField]
	private GameObject m_visitorMessagePrefab;
	[SerializeField]
	private FriendMessageLog m_friendMessageLog;

	public GameObject visitorMessagePrefab
	{
		get { return m_visitorMessagePrefab; }
	}

	public FriendMessageLog friendMessageLog
	{
		get
		{
			if (m_friendMessageLog == null)
			{
				m_friendMessageLog = FindObjectOfType<FriendMessageLog>();
			}
			return m_friendMessageLog;
		}
	}

	public Visitor GetVisitor(int userId)
	{
		var visitors = Session.current.visitors;
		return visitors == null ? null : visitors.FirstOrDefault(x => x != null && x.model.id == userId);
	}

	/// <summary>
	/// Gives the capsule to the visitor of that user; false when there is no such visitor or it
	/// cannot take it.
	/// </summary>
	public bool SetCapsule(int userId, int itemId)
	{
		var visitor = GetVisitor(userId);
		return visitor != null && visitor.SetCapsule(itemId);
	}

	public void BeginWriteMessage(int userId)
	{
		if (friendMessageLog == null) return;
		var visitor = GetVisitor(userId);
		friendMessageLog.BeginWriteMessage(GetName(userId, visitor), visitor);
	}

	public void EndWriteMessage(int userId)
	{
		if (friendMessageLog == null) return;
		friendMessageLog.EndWriteMessage(userId);
	}

	/// <summary>
	/// A message of a player: over the head of the visitor and in the chat log. A finishing
	/// message (a player leaving) goes to the log as a message of the system.
	/// </summary>
	public void UpdateMessage(int userId, string message, bool finish)
	{
		var visitor = GetVisitor(userId);
		if (visitor != null && !finish)
		{
			visitor.SetMessage(message);
		}

		if (friendMessageLog == null) return;
		var self = Session.current.user != null && Session.current.user.id == userId;
		friendMessageLog.EndWriteMessage(userId);
		friendMessageLog.UpdateMessage(GetName(userId, visitor), message, self, visitor, finish);
	}

	private static string GetName(int userId, Visitor visitor)
	{
		if (visitor != null) return visitor.model.name;
		var user = Session.current.RetrieveUser(userId);
		return user != null ? user.name : string.Empty;
	}
}
