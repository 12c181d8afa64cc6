using UnityEngine;
using UnityEngine.UI;

namespace Cyvilin.GUI
{
    public class TalkButton : MonoBehaviour
    {
        TalkDetailsPanel conversation;
        ConversationElement element;
        public Text text;

        char[] delims = new[] { ' ', ',', '.', '\n' };

        //Available choices of dialog
        public void setOption(ConversationElement ce, TalkDetailsPanel tdp)
        {
            element = ce;

            string replyText = ce.getButtonText();

            if (replyText.Length > 100)
            {
                // Replies over 100 characters are cut at the first space, comma, period or newline
                // found from position 70, then marked with " [...]".
                replyText = ce.getButtonText().Substring(0, ce.getButtonText().Substring(70).IndexOfAny(delims) + 70) + " [...]";
            }

            text.text = replyText;
            conversation = tdp;
            GetComponent<Button>().onClick.AddListener(optionChosen);
        }

        //Return a reference to a dialog element
        public ConversationElement getElement()
        {
            return element;
        }


        //Once an option has been chosen from the text box
        public void optionChosen()
        {
            conversation.optionChosen(element);
        }
    }
}
