// Stand-in for ootii Message Dispatcher (com.ootii.Messages): see README.
namespace com.ootii.Messages
{
	/// <summary>A message as its listeners get it: who sent it, its type and its payload.</summary>
	public interface IMessage
	{
		object Sender { get; set; }
		string Type { get; set; }
		object Data { get; set; }
	}

	/// <summary>A listener for one message type.</summary>
	public delegate void MessageHandler(IMessage rMessage);

	internal sealed class Message : IMessage
	{
		public object Sender { get; set; }
		public string Type { get; set; }
		public object Data { get; set; }
		/// <summary>Time.time at which a delayed message is due.</summary>
		internal float DueTime;
		/// <summary>Order of sending, so messages due together arrive in the order they were sent.</summary>
		internal long Sequence;
	}
}
