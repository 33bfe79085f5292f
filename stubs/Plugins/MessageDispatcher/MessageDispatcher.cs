// Stand-in for ootii Message Dispatcher (com.ootii.Messages): see README.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages
{
	/// <summary>
	/// Listeners by message type. A message without delay reaches the listeners of its type at once;
	/// a delayed one is held by a hidden driver object and delivered once its delay has passed in
	/// scaled time, to the listeners registered at that moment. Adding and removing take effect at
	/// once, with or without rImmediate.
	/// </summary>
	public static class MessageDispatcher
	{
		const string DriverName = "MessageDispatcherStub";

		static readonly Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();
		static readonly List<Message> pending = new List<Message>();
		static GameObject driver;
		static long sequence;

		static MessageDispatcher()
		{
			EngineHost.Resetting += Clear;
		}

		static void Clear()
		{
			listeners.Clear();
			pending.Clear();
			driver = null;
			sequence = 0;
		}

		public static void AddListener(string rMessageType, MessageHandler rHandler)
		{
			AddListener(rMessageType, rHandler, false);
		}

		public static void AddListener(string rMessageType, MessageHandler rHandler, bool rImmediate)
		{
			if (rMessageType == null || rHandler == null) return;
			List<MessageHandler> list;
			if (!listeners.TryGetValue(rMessageType, out list))
			{
				list = new List<MessageHandler>();
				listeners[rMessageType] = list;
			}
			if (!list.Contains(rHandler)) list.Add(rHandler);
		}

		public static void RemoveListener(string rMessageType, MessageHandler rHandler)
		{
			RemoveListener(rMessageType, rHandler, false);
		}

		public static void RemoveListener(string rMessageType, MessageHandler rHandler, bool rImmediate)
		{
			if (rMessageType == null || rHandler == null) return;
			List<MessageHandler> list;
			if (listeners.TryGetValue(rMessageType, out list)) list.Remove(rHandler);
		}

		public static void SendMessage(string rType, float rDelay = 0)
		{
			SendMessage(null, rType, null, rDelay);
		}

		public static void SendMessage(object rSender, string rType, object rData, float rDelay)
		{
			Message message = new Message { Sender = rSender, Type = rType, Data = rData };
			if (rDelay <= 0f)
			{
				Deliver(message, false);
				return;
			}
			message.DueTime = Time.time + rDelay;
			message.Sequence = sequence++;
			pending.Add(message);
			EnsureDriver();
		}

		/// <summary>Calls the listeners of the message's type, from a copy so they may remove themselves.</summary>
		static void Deliver(Message message, bool catchErrors)
		{
			List<MessageHandler> list;
			if (message.Type == null || !listeners.TryGetValue(message.Type, out list) || list.Count == 0) return;
			foreach (MessageHandler handler in list.ToArray())
			{
				if (!list.Contains(handler)) continue;
				if (!catchErrors)
				{
					handler(message);
					continue;
				}
				try
				{
					handler(message);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static void EnsureDriver()
		{
			if (driver != null) return;
			driver = new GameObject(DriverName);
			UnityEngine.Object.DontDestroyOnLoad(driver);
			driver.AddComponent<MessageDispatcherDriver>();
		}

		/// <summary>Delivers the delayed messages that are due, earliest first.</summary>
		internal static void DeliverDue()
		{
			while (true)
			{
				Message next = null;
				foreach (Message m in pending)
					if (m.DueTime <= Time.time && (next == null || m.DueTime < next.DueTime || (m.DueTime == next.DueTime && m.Sequence < next.Sequence)))
						next = m;
				if (next == null) return;
				pending.Remove(next);
				Deliver(next, true);
			}
		}
	}

	/// <summary>The hidden object whose Update delivers delayed messages.</summary>
	internal sealed class MessageDispatcherDriver : MonoBehaviour
	{
		void Update()
		{
			MessageDispatcher.DeliverDue();
		}
	}
}
