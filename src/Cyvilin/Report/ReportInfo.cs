/*
 * Names the ReportBase component "ReportBase" through IInfo.
 */
using Cyvilin;
using Cyvilin.General;
using System;
namespace Cyvilin.Report
{
    public class ReportInfo : BaseComponent<ReportBase>, IInfo
    {
        #region Components
        public String Name { get { return "ReportBase"; } }
        #endregion
    }
}
