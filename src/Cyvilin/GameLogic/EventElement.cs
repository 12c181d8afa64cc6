using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// A person or thing at an incident's scene (from the call's &lt;scene&gt;): the work it
    /// takes to resolve, the team members working on it, its picture on the on-site panel and the
    /// actions that run when it is done. The subclasses say how it is resolved.
    /// </summary>
    [Serializable]
    public class EventElement : ComplexEditorElement
    {
        [XmlIgnore]
        public EventScene scene;
        public bool isActive = true;
        /// <summary>
        /// The kind shown on the panel ("Fire", "Witness", ...).
        /// </summary>
        public string typeName = string.Empty;
        /// <summary>
        /// Work left, shown as the time it takes.
        /// </summary>
        public float timeToResolve;
        /// <summary>
        /// The element that must be resolved before this one can be.
        /// </summary>
        public string blockedByID = string.Empty;
        /// <summary>
        /// Resources path of the element's picture on the on-site panel.
        /// </summary>
        public string iconName = string.Empty;
        /// <summary>
        /// The state drawn over the picture and whether it is going on (bleeding, burning).
        /// </summary>
        public string iconOverlay = string.Empty;
        public bool iconOverlayOngoing;
        [XmlIgnore]
        public OnSiteElementUI iconObject;
        [XmlIgnore]
        public List<TeamMember> resolvers = new List<TeamMember>();

        public EventElement()
        {
        }

        public virtual void iterate(float virtualTime)
        {
        }

        public virtual bool isResolved()
        {
            return !isActive;
        }

        /// <summary>
        /// A team member works on the element; true once it is done.
        /// </summary>
        public virtual bool resolve(MemberBehavior resolver)
        {
            return true;
        }

        public virtual string getCode()
        {
            return string.Empty;
        }

        public virtual string getName()
        {
            return text;
        }

        public virtual void startResolveBy(TeamMember member)
        {
            if (!resolvers.Contains(member))
            {
                resolvers.Add(member);
            }
        }

        /// <summary>
        /// The after-action line the element adds when it is done: its call's own lines.
        /// </summary>
        public virtual void addReportEntry()
        {
            scene.reportInstance.addReportEntryByID(addToAAR);
        }

        public virtual void executeActionsOnEnd()
        {
            OnEndParser.executeSceneActions(actionOnEnd, scene, this);
        }

        public void setIconOverlay(string resourcePath, bool ongoing)
        {
            iconOverlay = resourcePath;
            iconOverlayOngoing = ongoing;
        }

        /// <summary>
        /// The element's settings from the scene file, "name=value" pairs split by ';'.
        /// </summary>
        public void setParameters(string parameters)
        {
            foreach (string parameter in parameters.Split(';'))
            {
                setParameter(parameter.Trim());
            }
        }

        /// <summary>
        /// One setting, "name=value": "active" switches the element on or off, any other name sets
        /// the element's field of that name (any case); a bare word (a flag such as "toSearch") is
        /// kept in elementProperties only.
        /// </summary>
        public void setParameter(string parameter)
        {
            int idx = parameter.IndexOf('=');
            if (idx < 0)
            {
                return;
            }
            string name = parameter.Substring(0, idx).Trim().ToLower();
            string value = parameter.Substring(idx + 1).Trim();
            if (name == "active" || name == "isactive")
            {
                isActive = bool.Parse(value);
                return;
            }
            FieldInfo field = GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (field == null)
            {
                Debug.LogWarning("unknown element parameter: " + parameter);
                return;
            }
            field.SetValue(this, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
        }
    }
}
