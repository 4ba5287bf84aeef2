// Stands in for Spine's animation state (Spine.AnimationState) and its events (Spine.Event): an animation lasts a fixed second, raising one "hit" event (Int 1) halfway and End when it ends.
namespace Spine
{
    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);

        public event EventDelegate Event;
        public event StartEndDelegate End;

        // Every animation is this long, in seconds; its one event comes at half of it.
        internal const float Duration = 1f;

        string mName;
        bool mLoop;
        float mTime;
        bool mHitRaised;

        internal bool isPlaying { get; private set; }

        internal void SetAnimation(string name, bool loop)
        {
            mName = name;
            mLoop = loop;
            mTime = 0f;
            mHitRaised = false;
            isPlaying = !string.IsNullOrEmpty(name);
        }

        // A looping animation raises its event on every pass and never ends by itself.
        internal void Update(float deltaTime)
        {
            if (!isPlaying) return;
            mTime += deltaTime;
            if (!mHitRaised && mTime >= Duration / 2f)
            {
                mHitRaised = true;
                if (Event != null) Event(this, 0, new Spine.Event("hit") { Int = 1 });
            }
            if (mTime >= Duration)
            {
                if (mLoop)
                {
                    mTime -= Duration;
                    mHitRaised = false;
                }
                else
                {
                    isPlaying = false;
                    if (End != null) End(this, 0);
                }
            }
        }

        public override string ToString()
        {
            return mName ?? "<none>";
        }
    }

    public class Event
    {
        readonly string mName;

        public Event(string name)
        {
            mName = name;
        }

        public int Int { get; set; }

        public override string ToString()
        {
            return mName;
        }
    }
}
