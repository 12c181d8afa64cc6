/*
 * Input component for ReportBase; Initialize and Update have empty bodies.
 */
using Cyvilin;
using Cyvilin.General;
using UnityEngine;
namespace Cyvilin.Report
{
    public class ReportInput : BaseComponent<ReportBase>, IInitializable
    {
        float lastTapTime;

        public void Initialize()
        {
           
        }

        void Update()
        {
           
        }
    }
}
