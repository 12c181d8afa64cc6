using System;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvilin.GUI
{
    /// <summary>
    /// One tab of a tab panel (units, reinforcements, reports): the list it shows and the header
    /// button that opens it.
    /// </summary>
    [Serializable]
    public class TabUI
    {
        public GameObject tab;
        public Button headerButton;
    }
}
