using UnityEngine;

/// <summary>
/// Gives the gameplay scripts the scene's views.
/// </summary>
public class GameplayViewContainer : MonoBehaviour
{
    public static GameplayViewContainer Instance { get; private set; }

    public TableObjectView tableObjectView;
    public UIView uiView;

    private void Awake()
    {
        Instance = this;
    }
}
