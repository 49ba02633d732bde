/*
 * Button handlers that forward to the GameStateManager found by tag in Awake. Each one either
 * switches it to the main menu, level select, level or editor state, or calls its own credits
 * loader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    private GameStateManager stateManager;

    private void Awake()
    {
        stateManager = GameObject.FindGameObjectWithTag("GameStateManager").GetComponent<GameStateManager>();
    }

    public void LoadMenu()
    {
        stateManager.SetState(GameStateManager.GameState.mainMenu);
    }

    public void LoadLevelSelect()
    {
        stateManager.SetState(GameStateManager.GameState.levelSelect);
    }

    public void LoadLevel()
    {
        stateManager.SetState(GameStateManager.GameState.level);
    }

    public void LoadEditor()
    {
        stateManager.SetState(GameStateManager.GameState.editor);
    }

    public void LoadCredits()
    {
        stateManager.LoadCredits();
    }
}
