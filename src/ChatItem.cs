using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry of the menu's chat side list: who the chat is with, its history, and how many
/// messages arrived while another chat was open.
/// </summary>
public class ChatItem : MonoBehaviour {
	public string receiver = string.Empty;
	public ReceiverType receiverType;
	public List<string> messages = new List<string>();
	public int unreadedCount;
}
