/*
 * Shows the end screen. On start it subscribes to the game manager's win and lose events. Either
 * handler hides the play UI, shows this panel tinted white or red at alpha 100/255, fills in the
 * hugs and the remaining time, and freezes the game with a time scale of 0.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class GameOver : MonoBehaviour
{
    private GameManager gameManager;

    [SerializeField]
    private GameObject UI;
    [SerializeField]
    private GameObject gameoverUI;
    private Image panelImage;

    [SerializeField] private Text peopleHuggedStats;
    [SerializeField] private Text timeStats;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        panelImage = GetComponent<Image>();
        gameManager.OnWinEvent += OnWin;
        gameManager.OnLoseEvent += OnLost;
    }


    void OnWin()
    {
        UI.SetActive(false);
        panelImage.enabled = true;
        panelImage.color = new Color(1, 1, 1, 100.0f / 255.0f);

        gameoverUI.SetActive(true);

        peopleHuggedStats.text = "People Hugged: " + gameManager.TotalPeopleHugged + "/" + gameManager.TotalPeopleHuggedToWin;
        // The cast truncates the remaining time, so 12.9 seconds shows as 12.
        timeStats.text = "Time: " + (int)gameManager.CurrentTime;
        Time.timeScale = 0;
    }

    void OnLost()
    {
        UI.SetActive(false);
        panelImage.enabled = true;
        panelImage.color = new Color(1,0, 0, 100.0f / 255.0f);

        gameoverUI.SetActive(true);

        peopleHuggedStats.text = "People Hugged: " + gameManager.TotalPeopleHugged + "/" + gameManager.TotalPeopleHuggedToWin;
        timeStats.text = "Time: " + (int)gameManager.CurrentTime;
        Time.timeScale = 0;
    }
}
