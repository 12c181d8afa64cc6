/*
 * Data record that names a call by id together with the duty day and order it is scheduled at,
 * plus an optional list of ids it deactivates.
 */
using UnityEngine;
using System;

namespace Cyvilin.GameLogic
{
    public class ConversationSpec
    {
        public String callID;
        public int dutyDay;
        public int order;

        public System.Collections.Generic.List<string> deactivatedIds;

        public ConversationSpec() { }

        public ConversationSpec(String callID, int dutyDay, int order, System.Collections.Generic.List<string> deactivatedIds = null)
        {
            this.callID = callID;
            this.dutyDay = dutyDay;
            this.order = order;
            // Stays null when no list is given, so readers must handle null as well as empty.
            this.deactivatedIds = deactivatedIds;
        }
    }
}
