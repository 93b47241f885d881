/*
 * Marks the event world as current on start. On the back button event it clears that flag and
 * loads the World scene; the handler is registered on enable and removed on disable.
 */
using UnityEngine;

public class EventWorld_BackButton : MonoBehaviour
{
    [SerializeField] private GameEvent OnBackButtonClicked;
    [SerializeField] private CurrentWorld currentWorld;

    private void Start()
    {
        currentWorld.IsEventWorld = true;
    }

    private void OnEnable()
    {
        OnBackButtonClicked.Register(GoWorldScene);
    }
    
    private void OnDisable()
    {
        OnBackButtonClicked.UnRegister(GoWorldScene);
    }
    
    public void GoWorldScene()
    {
        currentWorld.IsEventWorld = false;
        LoadingManager.LoadScene(GameScene.World);
    }
}
