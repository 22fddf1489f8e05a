/*
 * Holds a single flag, false by default, for whether returning to the arena is allowed.
 */
using com.zaltelio.standards;
using UnityEngine;

public class SceneHandler : Singleton<SceneHandler>
{
	#region Fields

	private bool canReturnToArena = false;

	#endregion

	#region Properties

	public bool CanReturnToArena
	{
		get { return canReturnToArena; }
		set { canReturnToArena = value; }
	}

	#endregion
}
