/*
 * A MonoBehaviour with only an empty constructor; it holds no state and does no work of its own.
 */
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Networking;

public class SocialSendConnectingStatusAction : UnityEngine.MonoBehaviour
{
	public SocialSendConnectingStatusAction()
	{
	}
}
