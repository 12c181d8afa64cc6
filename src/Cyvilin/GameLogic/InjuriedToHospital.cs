/*
 * Represents an injured person waiting to be carried to hospital. It does nothing per iteration
 * and adds no report entry of its own. It counts as resolved once a resolver's assigned unit has a
 * free medical place and takes it.
 */
using UnityEngine;
using System;
using Cyvilin.Assets;
using Cyvilin.Managers;
using LocalizationEditor;
using Cyvilin.General;
using Cyvilin.Police;
using Cyvilin.GUI;

namespace Cyvilin.GameLogic
{
	class InjuriedToHospital : Injuried
	{
		bool taken = false;

		public InjuriedToHospital (EventScene es, PersonDetails appearance) : base ()
		{
			this.scene = es;
			this.appearance = appearance;

			this.typeName = LEManager.Get ("ee.needmedt");
			this.setIconOverlay ("Icons/OnSite/on_site_tohospital", false);
		}

		public override string getName ()
		{
			// The name is the text if set, otherwise the person's name, then a space and the type
			// name.
			string eName = string.Empty;

			if (!String.IsNullOrEmpty (text)) {
				eName += text;
			} else {
				eName += this.appearance.name;
			}

			eName += " " + typeName;

			return eName;
		}

		public override string getCode ()
		{
			return "INJURED.TOHOSPITAL";
		}

		public override void iterate (float virtualTime)
		{
		}

		public override bool resolve (MemberBehavior resolver)
		{ 
			// When no medical place is free, false is returned and the injured person stays
			// unresolved.
			if (resolver.member.assignedTo.uiElement.hasFreeMedicalPlace ()) {
				resolver.member.assignedTo.uiElement.takeInjuried (this);
				taken = true;
				return true;
			} else {
				return false;
			}
		}

		public override void addReportEntry ()
		{
		}

		public override bool isResolved ()
		{
			return taken;
		}
	}
}
