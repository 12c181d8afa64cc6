/*
 * Plays animator states on a report's pin indicator: PointIn for blink and OnMouseHover for
 * blinkOnSet, getting the Animator on each call.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.General;
using Cyvilin.Report;

namespace Cyvilin.Report
{
    public class ReportVisual : BaseComponent<ReportBase>, IVisual
    {
        public GameObject pinIndicator;

        public Image icon;

        public void blink()
        {
            pinIndicator.GetComponent<Animator>().Play("PointIn");
        }

        public void blinkOnSet()
        {
            pinIndicator.GetComponent<Animator>().Play("OnMouseHover");
        }
    }
}
