/*
 * Each time the object is enabled, plays the set animation on the current track, then moves to the
 * next track.
 */
using Spine.Unity;
using UnityEngine;

public class SpineAnimations : MonoBehaviour
{
    [SerializeField]
    private SkeletonGraphic UISkeletonAnimation;
    [SerializeField]
    private int trackIndex;
    [SerializeField]
    private bool isLoop;
    [SerializeField]
    private string animationName;
    void OnEnable()
    {
        UISkeletonAnimation.AnimationState.SetAnimation(trackIndex, animationName, isLoop);
        trackIndex++;
    }
}
