/*
 * Runs the round. The win target is the number of children under the "Enemies" object, and a timer
 * counts down from timeUntilLost. Each frame Update fires OnWinEvent once the hug count reaches
 * the target, and OnLoseEvent once the timer reaches zero. Other scripts subscribe to these
 * events. EndNow is subscribed here and removes itself on its first call, so the end and intro
 * clips are queued only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int TotalPeopleHuggedToWin { get; set; }

    public int TotalPeopleHugged { get; set; }
    public float CurrentTime { get; set; }
    public delegate void GameState();
    [SerializeField]
    private float timeUntilLost;
    public GameState OnWinEvent;
    public GameState OnLoseEvent;

    // Start is called before the first frame update
    void Start()
    {
        // Restores normal time, because the end screen sets the time scale to 0.
        Time.timeScale = 1f;
        TotalPeopleHuggedToWin = GameObject.Find("Enemies").transform.childCount;
        AudioManager.QueueAudioClip(AudioManager.instance.loopClip);
        CurrentTime = timeUntilLost;
        OnLoseEvent += EndNow;
        OnWinEvent += EndNow;
    }

    // Update is called once per frame
    void Update()
    {
        CurrentTime -= Time.deltaTime;

        if (TotalPeopleHugged >= TotalPeopleHuggedToWin)
            OnWinEvent();

        if (CurrentTime <= 0)
            OnLoseEvent();
    }

    public void EndNow()
    {
        AudioManager.QueueAudioClip(AudioManager.instance.endClip);
        AudioManager.QueueAudioClip(AudioManager.instance.introClip);
        OnLoseEvent -= EndNow;
        OnWinEvent -= EndNow;
    }

    public void QuitNow()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }
}
