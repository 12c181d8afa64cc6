/*
 * Holds a target event element, its ID and a float value; both methods have empty bodies.
 */
using Cyvilin.Report;

namespace Cyvilin.GameLogic
{
    public class EventAction
    {
        EventElement target;
        string targetID;
        float value;

        public EventAction()
        {

        }

        public void doAction()
        {

        }


    }


}
