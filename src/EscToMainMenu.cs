/*
 * Pressing Escape cancels the manager's running transitions, clears the fade overlay and loads the
 * main menu.
 */
using UnityEngine;

public class EscToMainMenu : MonoBehaviour
{
  private GameStateManager gameStateManager;

  private void Start()
  {
    gameStateManager = GameObject.Find("GameStateManager").GetComponent<GameStateManager>();
  }

  // Update is called once per frame
  private void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      // Stopping the coroutines first keeps an unfinished fade from raising alpha again after it
      // is reset below.
      gameStateManager.StopAllCoroutines();
      gameStateManager.fadeImage.alpha = 0f;
      gameStateManager.LoadMainMenu();
    }
  }
}
