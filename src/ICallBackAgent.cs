/*
 * Callback-agent contract for sending message strings, with a settable StopTask flag and a
 * replaceable message queue.
 */
namespace WelraRel
{
	public interface ICallBackAgent
	{
		string SendMessage(string sMsg);
		bool StopTask { get; set; }
		AOLMessageQueue MessageQueue { get; set; }
	}
}
