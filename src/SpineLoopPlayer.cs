/*
 * On start, this plays the chosen Spine animation on a loop on track 2 of this object's
 * SkeletonAnimation, and does nothing if that component is missing.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpineLoopPlayer : MonoBehaviour
{
    [Spine.Unity.SpineAnimation]
    public string LoopAnimation;

    /// <summary>
    /// Fixed track index used for the loop; tracks set elsewhere are not touched here.
    /// </summary>
    const int loopTrack = 2;

    void Start()
    {

        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();

        if (skeletonAnimation == null)
        {
            return;
        }

        Spine.AnimationState state = skeletonAnimation.AnimationState;
        state.SetAnimation(loopTrack, LoopAnimation, true);
    }

    void Update()
    {
    }
}
