using System;
using UnityEngine;

/// <summary>
/// PortraitMode holds and manages our portrait components and settings.
/// 
/// With this definition, you could have several portrait components 
/// that get toggled on and off depending on player choices with no need 
/// to add anything specific to this script.
/// </summary>

[System.Serializable]
	public class PortraitMode
	{
		// This enum doesn't have to be used.  It's here if you wanted to 
		// have more than one type of portrait behaviour and call it by 
		// name in code.
		
		public enum ID
		{
			NONE,
			MANAGEMENT
		}
		
		public PortraitComponent[] behaviours;
		
		/// <summary>
		/// Returns the component of the portrait behaviour with the given id.
		/// </summary>

		public MonoBehaviour GetBehaviour( ID id )
		{
			// Throws if behaviours is null, unlike SetEnabled and SetDisabled. The first entry
			// with a matching id wins, and null is returned when none match.
			foreach (PortraitComponent behaviour in behaviours)
			{
				if (behaviour.id == id)
					return behaviour.component;
			}
			return null;
		}
		
		/// <summary>
		/// Enables portrait components.
		/// </summary>
		public void SetEnabled()
		{
			if (behaviours != null)
			{
				foreach (PortraitComponent portraitBehaviour in behaviours)
				{
					// Every entry is switched regardless of its id, so one call toggles the whole
					// group.
					portraitBehaviour.component.enabled = true;
				}
			}
		}
		
		/// <summary>
		/// Disables portrait components.
		/// </summary>
		public void SetDisabled()
		{
			if (behaviours != null)
			{
				foreach (PortraitComponent portraitBehaviour in behaviours)
				{
					portraitBehaviour.component.enabled = false;
				}
			}
		}
	}
