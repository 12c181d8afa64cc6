// Stand-in for the TouchScript plug-in's gestures and hit results (TouchScript.Gestures, TouchScript.Hit).
// Nothing recognises touches here: the host raises a gesture's events with the methods below, giving the
// world point that was hit.
using System;
using UnityEngine;
using TouchScript.Hit;

namespace TouchScript.Hit
{
	public interface ITouchHit { }
	public interface ITouchHit3D : ITouchHit { Vector3 Point { get; } }
	/// <summary>A 3D hit at a world point.</summary>
	public class TouchHit3D : ITouchHit3D { public Vector3 Point { get; set; } }
}

namespace TouchScript.Gestures
{
	public class Gesture : MonoBehaviour
	{
		ITouchHit hit;
		/// <summary>The hit given with the last raised event; false (and null) when there is none.</summary>
		public bool GetTargetHitResult(out ITouchHit hit) { hit = this.hit; return hit != null; }
		/// <summary>Sets the hit point (null: no hit) and raises the event with this gesture as sender.</summary>
		protected void Raise(EventHandler<EventArgs> e, Vector3? point)
		{
			hit = point.HasValue ? new TouchHit3D { Point = point.Value } : null;
			e?.Invoke(this, EventArgs.Empty);
		}
	}

	public class PressGesture : Gesture
	{
		public event EventHandler<EventArgs> Pressed;
		public void RaisePressed(Vector3? point) => Raise(Pressed, point);
	}

	public class ReleaseGesture : Gesture
	{
		public event EventHandler<EventArgs> Released;
		public void RaiseReleased(Vector3? point) => Raise(Released, point);
	}

	public class ScaleGesture : Gesture
	{
		public event EventHandler<EventArgs> Scaled;
		/// <summary>Scale change since the last event: above 1 spreads, below 1 pinches.</summary>
		public float LocalDeltaScale { get; private set; } = 1f;
		public void RaiseScaled(float deltaScale, Vector3? point = null) { LocalDeltaScale = deltaScale; Raise(Scaled, point); }
	}

	public class PanGesture : Gesture
	{
		public event EventHandler<EventArgs> PanStarted, Panned, PanCompleted;
		public void RaisePanStarted(Vector3? point) => Raise(PanStarted, point);
		public void RaisePanned(Vector3? point) => Raise(Panned, point);
		public void RaisePanCompleted(Vector3? point) => Raise(PanCompleted, point);
	}
}
