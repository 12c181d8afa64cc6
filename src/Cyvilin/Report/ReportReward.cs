/*
 * Gives ReportBase an experience reward, a resources reward and a Collect call through IReward;
 * none of the three is implemented.
 */
using Cyvilin;
using Cyvilin.General;
using System;
namespace Cyvilin.Report
{
    public class ReportReward : BaseComponent<ReportBase>, IReward
    {
        #region Components
        public float ExpirienceReward { get { throw new NotImplementedException(); } }
        public float ResourcesReward { get { throw new NotImplementedException(); } }

        public void Collect()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
