/*
 * Shows the koala's mood and message: the mood is passed to the Animator as the integer "Mood",
 * and every mood but Normal also plays a matching sound. Continue raises a static event so
 * subscribed code can advance the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanelController : MonoBehaviour
{

	public delegate void TutorialPanelAction ();
	public static event TutorialPanelAction OnContinueToNextStepTutorial;
	public Animator koalaAnimator;
	public Text koalaMessage;

	void Start ()
	{

	}

	void Update ()
	{
	}

	public void ShowKoalaMessage (KoalaMood mood, string text)
	{
		switch (mood) {
		case KoalaMood.Normal:
			koalaAnimator.SetInteger ("Mood", (int)KoalaMood.Normal);
			break;
		case KoalaMood.Tutorial:
			koalaAnimator.SetInteger ("Mood", (int)KoalaMood.Tutorial);
			SfxManager.instance.PlaySfx ((int)SoundType.GameSounds, (int)GameSound.Talking);
			break;
		case KoalaMood.Sad:
			koalaAnimator.SetInteger ("Mood", (int)KoalaMood.Sad);
			SfxManager.instance.PlaySfx ((int)SoundType.GameSounds, (int)GameSound.Sad);
			break;
		case KoalaMood.Happy:
			koalaAnimator.SetInteger ("Mood", (int)KoalaMood.Happy);
			SfxManager.instance.PlaySfx ((int)SoundType.GameSounds, (int)GameSound.Happy);
			break;
		}
		koalaMessage.text = text;
	}

	public void Continue ()
	{
		// At least one handler must be subscribed before Continue runs, since invoking an event
		// with no subscribers throws.
		OnContinueToNextStepTutorial ();
	}
}
