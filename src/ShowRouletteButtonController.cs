/*
 * Updates the daily-prize button every frame. When GameManager reports the prize available, it
 * plays a beat animation and shows the localized "reclaim" text; otherwise it shows the countdown
 * without the beat. Start hides the button if the adventure tutorial is not complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowRouletteButtonController : MonoBehaviour
{

    public Text timeDailyPrizeText;
    Animator animator;
    void Start()
    {
        animator = GetComponent<Animator>();
        if (!GameManager.instance.tutorialAdventureCompleted) {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.dailyPrizeAble) {
            timeDailyPrizeText.text = LocalizationText.GetText("reclaim");
            animator.SetBool("Beat", true);
        }
        else
        {
            animator.SetBool("Beat", false);
            timeDailyPrizeText.text = GameManager.instance.ParseToStringTimeUntilNextDaliyPrice();
        }
    }
}
