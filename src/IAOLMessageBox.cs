/*
 * Message-sink contract for appending lines, with or without a message type or asynchronously, and
 * for clearing.
 */
namespace WelraRel
{
	public interface IAOLMessageBox
	{
		string AddLines(string sMessage, AOLMessageTypeEnum xAOLMessageType);
		string AddLines(string sMessage);
		string AddLinesAsync(string sMessage);
		string Clear();
	}
}
