// Stand-in for the Vuforia AR tracker, which cannot be had here: there is no camera, so the start
// (FinalScene/Program.cs) says each frame which trackables are in view.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	/// <summary>
	/// A thing the camera can track, known by its name.
	/// </summary>
	public class TrackableBehaviour : MonoBehaviour
	{
		public string TrackableName { get; internal set; }
	}

	/// <summary>
	/// A printed image, such as a card.
	/// </summary>
	public class ImageTargetBehaviour : TrackableBehaviour
	{
	}

	public class TrackerManager
	{
		public static TrackerManager Instance { get; } = new TrackerManager();

		private readonly StateManager stateManager = new StateManager();

		public StateManager GetStateManager()
		{
			return stateManager;
		}
	}

	public class StateManager
	{
		/// <summary>The trackables in view this frame, in the order the start gives them.</summary>
		internal readonly List<TrackableBehaviour> inView = new List<TrackableBehaviour>();

		public IEnumerable<TrackableBehaviour> GetActiveTrackableBehaviours()
		{
			return inView;
		}
	}
}
