/*
 * Declares one display method whose link and command arguments default to empty strings.
 */
namespace MessageBubbles
{
    public interface IMyMessageBubble
    {
        void ShowBubbleWndow(string title, string message1, string message2 = "", string linkText = "", string linkUrl = "", string acadCommand = "");
    }
}
