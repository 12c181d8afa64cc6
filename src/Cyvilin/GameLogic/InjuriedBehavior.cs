/*
 * A member behavior whose every iteration sets the member state to INJURIED, whatever virtual time
 * is passed.
 */
namespace Cyvilin.GameLogic
{
    public class InjuriedBehavior : MemberBehavior
    {
        public InjuriedBehavior() : base()
        {

        }

        public override void iterate(float virtualTime)
        {
            state = MemberState.INJURIED;
            return;
        }
    }
}
