/*
 * Base of the mini-game template's screen GUI controllers.
 */
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GUI {
	public abstract class AbstractGuiController : MonoBehaviour {
	}
}
