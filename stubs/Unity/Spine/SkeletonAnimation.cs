// Stands in for Spine's Unity runtime (SkeletonRenderer, SkeletonAnimation): no skeleton data is here; each animation just plays for a fixed time on the state (Spine.AnimationState).
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
    public string initialSkinName;

    // Rebuilds the skeleton from its data; with no skeleton data there is nothing more to rebuild.
    public virtual void Reset()
    {
    }
}

public class SkeletonAnimation : SkeletonRenderer
{
    public bool loop;

    [System.NonSerialized]
    public Spine.AnimationState state;

    [SerializeField] string mAnimationName;

    // Setting a name plays that animation from its start on the state (with the current loop);
    // the name that is already playing is left to run on.
    public string AnimationName
    {
        get { return mAnimationName; }
        set
        {
            if (state != null && value == mAnimationName && state.isPlaying) return;
            mAnimationName = value;
            if (state != null) state.SetAnimation(value, loop);
        }
    }

    // A fresh state: handlers added to the old one are dropped with it.
    public override void Reset()
    {
        base.Reset();
        state = new Spine.AnimationState();
    }

    void Awake()
    {
        Reset();
        if (!string.IsNullOrEmpty(mAnimationName)) state.SetAnimation(mAnimationName, loop);
    }

    void Update()
    {
        if (state != null) state.Update(Time.deltaTime);
    }
}
