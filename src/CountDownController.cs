/*
 * Plays a 3, 2, 1, Go! countdown each time the object is enabled. The digit advances whenever the
 * animator reaches CountDownFinish, and CountDownReset then replays the animation. After the last
 * step it waits a second, deactivates itself and unpauses LevelManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountDownController : MonoBehaviour
{
    Animator animator;
    public Text numberText;

    private void OnEnable()
    {
        animator = gameObject.GetComponent<Animator>();
        StartCoroutine(CountDown());
    }

    void Update()
    {

    }
    IEnumerator CountDown()
    {
        numberText.text = "3";
        // Waits frame by frame for the animator's base layer to reach CountDownFinish before
        // showing the next value.
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("CountDownFinish"))
        {
            yield return new WaitForEndOfFrame();
        }

        animator.SetTrigger("CountDownReset");
        numberText.text = "2";
        // The pause lets the animator leave CountDownFinish after the reset; checking at once
        // could still see the old state and skip a number.
        yield return new WaitForSeconds(0.5f);


        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("CountDownFinish"))
        {
            yield return new WaitForEndOfFrame();
        }
        animator.SetTrigger("CountDownReset");
        numberText.text = "1";
        yield return new WaitForSeconds(0.5f);


        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("CountDownFinish"))
        {
            yield return new WaitForEndOfFrame();
        }
        animator.SetTrigger("CountDownReset");
        numberText.text = "Go!";
        yield return new WaitForSeconds(0.5f);

        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("CountDownFinish"))
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(1);

        // Disabling here means a later OnEnable starts the countdown again from 3.
        this.gameObject.SetActive(false);
        LevelManager.instance.Paused = false;
        yield return null;
    }


}
