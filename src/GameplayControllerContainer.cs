using UnityEngine;

/// <summary>
/// Gives the gameplay scripts the scene's controllers.
/// </summary>
public class GameplayControllerContainer : MonoBehaviour
{
    public static GameplayControllerContainer Instance { get; private set; }

    public TapAreaController tapAreaController;
    public SkillController skillController;
    public TableController tableController;

    private void Awake()
    {
        Instance = this;
    }
}
