// Stand-in for the Behavior Designer plugin (not the plugin): a behaviour tree that can be switched
// on and off; no tree runs.
using UnityEngine;

namespace BehaviorDesigner.Runtime {
	public abstract class Behavior : MonoBehaviour {
		public bool isRunning { get; private set; } = true;
		public void EnableBehavior() { isRunning = true; }
		public void DisableBehavior() { isRunning = false; }
	}

	public class BehaviorTree : Behavior { }
}
