/*
 * A singleton exposes the tutorial controller; TutorialElement searches the scene for the manager
 * on every property read.
 */
using UnityEngine;

public class TutorialManager : com.zaltelio.standards.Singleton<TutorialManager> {
    public TutorialController controller;
}

public class TutorialElement : MonoBehaviour
{
    public TutorialManager manager {
        get {
            return FindObjectOfType<TutorialManager>();
        }
    }
}
