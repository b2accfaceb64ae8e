// Stand-in for the Invector third-person character-controller package, which can't be had here:
// only the members the game's scripts use.
using UnityEngine;

namespace Invector.CharacterController {

	/// <summary>The player's controller; the game slows or freezes it through its own timeScale.</summary>
	public class vThirdPersonController : MonoBehaviour {
		public float timeScale = 1f;
	}
}

/// <summary>The package's touch joystick: PlayerHealth only holds a field of it.</summary>
public class InvectorJoystick : MonoBehaviour {
}
