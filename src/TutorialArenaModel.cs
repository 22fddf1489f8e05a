/*
 * Holds inspector-set data for the tutorial arena: hero prefabs and controllers for both sides,
 * team and enemy split arrays, finger-tip positions, debug settings, a camera animator and a sound
 * clip. On Start it looks up the scene's action-points handler and deck manager, which replaces
 * any values assigned to those fields in the inspector.
 */
using System;
using Game.Backend.DataModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class TutorialArenaModel : MonoBehaviour
{
    public GameObject[] tutorialHeroesPrefabs;
    /// <summary>
    /// Both controller arrays default to six slots, but a serialized inspector value takes their
    /// place.
    /// </summary>
    public HeroController[] localHeroControllers = new HeroController[6];
    public HeroController[] enemyHeroControllers = new HeroController[6];

    public int[] teamPart1;
    public int[] teamPart2;

    public int[] enemyPart1;
    public int[] enemyPart2;

    public Transform firstCardTransform;

    public Vector3[] fingerTipPosition1;
    public Vector3[] fingerTipPosition2;
    public Vector3[] fingerTipPosition3;
    public Vector3[] fingerTipPosition4;

    public bool debug;
    public int debugStep;

    public Animator cameraAnimator;

    public ActionPointsHandler apHandler;

    public DeckManager deckManager;

    public AudioClip zombieSFX;

    public int[] heroesIDToSwap;

    void Start()
    {
        apHandler = FindObjectOfType<ActionPointsHandler>();

        deckManager = FindObjectOfType<DeckManager>();
    }

    private void Update()
    {
    }
}
