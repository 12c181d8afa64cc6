/*
 * A passerby on site; all of its behaviour comes from EventPerson.
 */
namespace Cyvilin.GameLogic
{
    public class EventPasserby : EventPerson
    {
        public EventPasserby()
        {
        }
    }
}
