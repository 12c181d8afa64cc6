/*
 * Counts an active timer down by virtual time and logs each time the whole second changes. Once
 * the time drops below zero, the timer deactivates and runs its end actions. Its name replaces
 * "{1}" with the whole seconds left.
 */
using UnityEngine;
using Cyvilin.GameLogic;
using Cyvilin.Managers;

namespace Cyvilin.GameLogic
{
public class EventTimer : EventElement {

    public float timeLeft;
    int loggedSecond = 0;
	public EventTimer(EventScene eventScene)
    {
        scene = eventScene;
    }

    override
    public void iterate(float virtualTime)
    {
        if (this.isActive)
        {
            this.timeLeft -= virtualTime;
            // Logs only when the truncated second changes: going from 9.8 to 9.3 stays silent,
            // while going from 9.3 to 8.9 logs.
            if (loggedSecond != (int)timeLeft)
            {
                loggedSecond = (int)timeLeft;
                Debug.Log("Timer " + id + " TTL: " + this.timeLeft);
            }
            if (this.timeLeft < 0)
            {
                this.isActive = false;
                this.executeActionsOnEnd();
            }
        }
    }

    public override string getName()
    {
        return text.Replace("{1}","" + (int)timeLeft);    
    }

    public override bool isResolved()
    {
        if (this.timeLeft < 0 || !this.isActive)
        {
            return true;
        }
        return false;
    }
}
}
