/*
 * Runs action scripts, written as text with actions separated by semicolons, against a report, its
 * conversation panel or its scene elements. parse and executeSceneActions remove all whitespace,
 * lowercase the text and pass each action to checkAction, which chooses a handler by keyword; if
 * one action fails, the error is logged and the other actions still run. executeSceneAction sends
 * "element.parameter" text to a scene element, or to the calling element when the text begins with
 * a dot.
 */
using Cyvilin.GameLogic;
using System;
using System.Text.RegularExpressions;
using UnityEngine;

class OnEndParser
{
    internal static void parse(string onFinishStr, TalkDetailsPanel talkDetailsPanel, Cyvilin.GameLogic.ReportInstance ri = null)
    {
        if (String.IsNullOrEmpty(onFinishStr)) return;

        // Example: "OpinionEffect += 5; actionHangup;" becomes "opinioneffect+=5", "actionhangup"
        // and an empty last entry that checkAction ignores.
        onFinishStr = Regex.Replace(onFinishStr, @"\s+", String.Empty);
        onFinishStr = onFinishStr.ToLower();
        string[] actionStrings = onFinishStr.Split(';');

        foreach (string prop in actionStrings)
        {
            try
            {
                // When a panel is given, the report comes from its conversation and the ri
                // argument is ignored.
                if (talkDetailsPanel != null)
                    checkAction(prop, talkDetailsPanel.conversation.reportInstance, talkDetailsPanel);
                else
                    checkAction(prop, ri, talkDetailsPanel);
            }
            catch (Exception ex)
            {
                Debug.LogError("Unable to set property: " + prop + "\n" + ex);
            }
        }
    }
    
    internal static void executeSceneActions(string onFinishStr, Cyvilin.GameLogic.EventScene eventScene, Cyvilin.GameLogic.EventElement caller) 
    {
        if (String.IsNullOrEmpty(onFinishStr)) return;

        onFinishStr = Regex.Replace(onFinishStr, @"\s+", String.Empty);
        onFinishStr = onFinishStr.ToLower();
        string[] actionStrings = onFinishStr.Split(';');

        foreach (string prop in actionStrings)
        {
            try
            {

                    // Scene actions run with the scene's report and no panel; checkAction may
                    // still take the panel from the report window.
                    checkAction(prop, eventScene.reportInstance, null);
            }
            catch (Exception ex)
            {
                Debug.LogError("Unable to set property: " + prop + "\n" + ex);
            }
        }
    }
    public static void executeSceneAction(string prop, Cyvilin.GameLogic.EventScene eventScene, Cyvilin.GameLogic.EventElement caller = null)
    {
        if (String.IsNullOrEmpty(prop)) return;

        // The text before the first dot is the element id: "door1.open=true" sends "open=true" to
        // element door1. The string must contain a dot.
        string refId = prop.Substring(0,prop.IndexOf("."));
        refId = refId.ToLower();
        if (refId != string.Empty)
        {
            eventScene.getElement(refId).setParameter(prop.Substring(prop.IndexOf(".") + 1));
        }
        else
        {
            // A leading dot leaves the id empty, so the whole string goes to the calling element,
            // if there is one.
            if (caller != null)
            {
                refId = caller.id;
                caller.setParameter(prop);
            }
            else {
                Debug.LogError("shouldnt happen");
            }
        }
    }

  
    /// <summary>
    /// Branch order decides meaning. Exact keywords come first, then substrings; a '.' before any '='
    /// sends the action to a scene element before '-&gt;' or '=' are checked. Keywords must be lowercase
    /// because the input was lowercased.
    /// </summary>
    private static void checkAction(String prop, Cyvilin.GameLogic.ReportInstance ri, TalkDetailsPanel talkDetailsPanel )
    {
        Debug.Log("exec action: "+ prop);
        if (prop == String.Empty) return;

        // Without a panel, the one in the report's window is used, if that window exists.
        if (talkDetailsPanel == null && ri != null && ri.reportWindow != null)
        {
            talkDetailsPanel = ri.reportWindow.talkDetailsPanel;
        }

        if (prop == "actionhangup")
        {
            talkDetailsPanel.actionHangup();
        }
        else if (prop == "actionsetlocation")
        {
            talkDetailsPanel.actionSetLocation();
        }
        else if (prop == "bombeffect")
        {
            ri.eventScene.executeBombEffect();
        }
        else if (prop.Contains("nguardfailed"))
        {
            Cyvilin.General.Singleton<Cyvilin.Managers.GameManager>.instance.StartCoroutine(Cyvilin.GameLogic.ScenarioEvent.failedScenario(ri));
        }
        else if (prop.Contains("det6support"))
        {
            ScenarioEventBigfire bigFire = Cyvilin.General.Singleton<Cyvilin.Managers.GameManager>.instance.levelData.scenarioEvent as ScenarioEventBigfire;
            Cyvilin.General.Singleton<Cyvilin.Managers.GameManager>.instance.StartCoroutine(
                Cyvilin.General.Singleton<Cyvilin.Managers.GameManager>.instance.levelData.scenarioEvent.callSupport(4, "ve_firetruck", true, bigFire.fireRepInstance.eventScene.reportBase));
        }
        else if (prop.Contains(".") && (!prop.Contains("=") || prop.IndexOf(".") < prop.IndexOf("="))) { 
            executeSceneAction(prop,ri.eventScene);
         }
        else if (prop.Contains("->"))
        {
            // Form id->x=bool: "opt3->show=true" sets wasClicked of dialog option opt3 to false; a
            // value that is not a bool throws, and the caller logs it.
            string elementId = prop.Substring(0, prop.IndexOf("->"));


            if (talkDetailsPanel.conversation.elements.ContainsKey(elementId))
            {
                bool isVisualization = bool.Parse(prop.Substring(prop.IndexOf("=") + 1));
                talkDetailsPanel.conversation.elements[elementId].wasClicked =!isVisualization;

            }
            else
            {
                Debug.LogError("No dialogOption id: "+ elementId);
            }

        }
        else if (prop.Contains("="))
        {
            // idx points just past the first '=', which in "+=" is the '=' itself, so
            // "opinioneffect+=5" reads 5.
            int idx = prop.IndexOf("=") + 1;

            // The substring tests run in this order, so a key that contains an earlier keyword
            // takes that branch.
            if (prop.Contains("achiv"))
            {
                // "achiv=first" unlocks achiv_first; ids end up lowercase because the input was
                // lowercased.
                Cyvilin.General.Singleton<AchievementManager>.instance.unlockAchievement("achiv_" + prop.Substring(idx));
            }
            else if (prop.Contains("opinioneffect"))
            {

                float value = float.Parse(prop.Substring(idx));

                if (prop.Contains("+="))
                {
                    ri.finalOpinion += value;
                    // An addition goes through setBiggerFinalOpinionEVER and not through the size
                    // tracking below.
                    ri.setBiggerFinalOpinionEVER();
                }
                else
                {
                    // A plain set stores the signed value and tracks its size: the first set in a
                    // conversation records it directly, later sets only raise it. Setting -20 and
                    // then 10 leaves 20.
                    ri.finalOpinion = value;

                    float opinionModul = Math.Abs(value);
                    if (!ri.conversation.opinionSettedUp)
                    {
                        ri.setValueFinalOpinionEver(opinionModul);

                        ri.conversation.opinionSettedUp = true;
                    }
                    else
                    {
                        if (ri.getFinalOpinionEVER() < opinionModul)
                            ri.setValueFinalOpinionEver(opinionModul);
                    }
                }
            }
            //onIgnore opionion effect=100
            else if (prop.Contains("onignore"))
            {

                float value = float.Parse(prop.Substring(idx));

                if (prop.Contains("+="))
                {
                    ri.onIgnoreOpinion += value;
                }
                else
                {
                    ri.onIgnoreOpinion = value;
                }
                // Marks the ignore opinion as given, whether it was set or added to.
                ri.onIgnoreOpinionSet = true;
            }
            else if (prop.Contains("speed"))
            {
                float value = float.Parse(prop.Substring(idx));

                // The stored speed is divided by SPEED_DIVISOR; a positive value marks the report
                // as already running, and zero or less clears that mark.
                ri.ofType.maxSpeed = value / Cyvilin.Managers.GameManager.SPEED_DIVISOR;
                ri.ofType.onRunAlready = value > 0 ? 1 : 0;
                // A report already on the map gets the new speed right away and starts moving.
                if (ri.eventScene.reportBase)
                {
                    ri.eventScene.reportBase.Follower.maxSpeed = value / Cyvilin.Managers.GameManager.SPEED_DIVISOR;
                    ri.eventScene.reportBase.startMove();
                }
            }
            else if (prop.Contains("dir"))
            {
                var dir = prop.Substring(idx);
            }
            else if (prop.Contains("bgsound"))
            {
                string newBgSoundEffect = prop.Substring(idx);

                // Needs a talk panel, either passed in or taken from the report window.
                talkDetailsPanel.setBackgroundSound(newBgSoundEffect, 0f);
            }
            else if (prop.Contains("type")) {
                Debug.Log("Type parse ignored");
            }
            else if (prop.Contains("searcharea")) {
                // Whole numbers only: int.Parse throws on decimals, and the caller logs it.
                ri.ofType.searchArea = int.Parse(prop.Substring(idx));
            }
            else if (prop.Contains("searchwork")) {
                ri.ofType.searchWork = int.Parse(prop.Substring(idx));
            }
        }
        else
        {
            Debug.LogWarning("unknown action: " + prop);
        }
    }
}
