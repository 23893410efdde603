/*
 * Shows one of a list of messages on the panel tagged MessagePanel when the event starts; each
 * action index selects a message and is named by its messageId. DisableMessege stops further
 * messages for good, as nothing here sets _enabled back to true.
 */
using System.Collections.Generic;
using AmpUnityTimeline;
using UnityEngine;

public class TEShowMessage : TimelineEvent
{
	[System.Serializable]
	public class Message
	{
		public string messageId;

		public string messageText;
	}

	public List<Message> messages;

	private MessagePanel _messagePanel;

	private bool _enabled = true;

	protected override void Awake()
	{
		base.Awake();
		// Found by tag in Awake, so an object tagged MessagePanel with a MessagePanel component
		// must exist by then.
		_messagePanel = GameObject.FindGameObjectWithTag("MessagePanel").GetComponent<MessagePanel>();
	}

	public override void StartEvent(int actionId)
	{
		if (_enabled)
		{
			_messagePanel.ShowMessage(messages[actionId].messageText);
		}
	}

	public override void EditorStartEvent(int actionId)
	{
	}

	public override void EditorUpdate(int actionId, float localTime)
	{
	}

	public override void UpdateTo(int actionId, float localTime)
	{
	}

	public override float GetDuration(int actionId)
	{
		return 0f;
	}

	public override Dictionary<int, string> Actions
	{
		get
		{
			Dictionary<int, string> actions = new Dictionary<int, string>();
			for (int i = 0; i < messages.Count; i++)
			{
				actions[i] = messages[i].messageId;
			}
			return actions;
		}
	}

	public override string GetName(int actionid)
	{
		return name + " " + messages[actionid].messageId;
	}

	public void DisableMessege()
	{
		_enabled = false;
	}
}
