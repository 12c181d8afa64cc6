/*
 * Holds the inspector-set team colors and maps a team type string to one of them.
 */
using Cyvilin.General;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvilin.Managers
{
    /// <summary>
    /// Sets the colors for the teams
    /// </summary>
    class UnitsColors : Singleton<UnitsColors>
    {
        #region FIELDS

        public Color colorPolice;
        public Color colorMedical;
        public Color colorFire;
        public Color colorArmy;
        public Color colorBase;

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Matching is exact and case-sensitive ("Police" does not match), and any other string,
        /// including an empty one, gets the medical color.
        /// </summary>
        public Color getColor(string type)
        {
            if(type == "police")
            {
                return colorPolice;
            }

            if(type == "fire")
            {
                return colorFire;
            }

            if(type == "medical")
            {
                return colorMedical;
            }

            if(type == "army")
            {
                return colorArmy;
            }

            return colorMedical;
        }
        #endregion
    }
}
