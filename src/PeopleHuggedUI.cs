/*
 * Redraws the timer and hug progress every frame from a GameManager looked up once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PeopleHuggedUI : MonoBehaviour
{
    private GameManager gameManager;

    [SerializeField] private Text peopleHuggedText;
    [SerializeField] private Text timerText;

    private void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    private void Update()
    {
        // Casting to int drops the fraction, so 12.9 shows as 12.
        timerText.text = "Timer: " + (int)gameManager.CurrentTime;
        peopleHuggedText.text = "People Hugged: " + gameManager.TotalPeopleHugged + " / " + gameManager.TotalPeopleHuggedToWin;
    }
}
