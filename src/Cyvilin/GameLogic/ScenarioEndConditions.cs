/*
 * Holds a scenario's end thresholds and checks two of them against game statistics. The reputation
 * check passes when no border is set or the global reputation reaches it. The failed-calls check
 * counts the necessary calls among removed reports and how many of them were resolved.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvilin.Managers;
using Cyvilin.General;

namespace Cyvilin.GameLogic
{
    public class ScenarioEndConditions
    {
        /// <summary>
        /// Zero disables the reputation check.
        /// </summary>
        public float reputationBorder = 0;
        public int requiredAmount = 0;
        public int requiredCallsNumber = 0;
        public int efficiency = 0;

        /// <summary>
        /// Ids of calls whose resolution checkCallsFailed counts.
        /// </summary>
        public List<string> necessaryCalls = new List<string>();

        public ScenarioEndConditions()
        {

        }

        //czy liczba reputacji jest przekroczona
        public bool checkReputation()
        {
            bool result;

            // A border of 0 always passes; otherwise reputation must be at least the border, so 50
            // against a border of 50 passes.
            if (reputationBorder == 0 || GameManager.instance.levelData.globalStatistics.reputation >= reputationBorder)
            {
                result = true;
            }
            else
            {
                result = false;
            }         

            return result;
        }

        //czy babole
        public bool checkCallsFailed()
        {
            // Counts each removed report once per matching entry in necessaryCalls, so an id
            // listed twice counts twice.
            int resolvedCount = 0;

            int necessaryCount = 0;

            foreach (var report in GameManager.instance.levelData.statistics.removedReports)
            {
                if (report.conversation != null)
                {
                    foreach(var neccessary in necessaryCalls)
                    {
                        if (report.conversation.id == neccessary)  //wskazana konwersacja
                        {
                            necessaryCount++;

                            if (report.wayResolved == ReportInstance.ResolveType.RESOLVED)
                            {
                                resolvedCount++;
                            }
                        }

                       
                    }
                }
            }

            // True only when at least one necessary call was removed and fewer than
            // requiredCallsNumber were resolved. With necessary calls "a" and "b", a required
            // count of 2, and "a" resolved but "b" failed, 1 < 2 gives true; with none removed it
            // stays false.
            return (resolvedCount < requiredCallsNumber && necessaryCount > 0);
        }
    }
}
