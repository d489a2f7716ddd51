// Stand-in for the DragonBones skeletal animation runtime (namespace DragonBones): the armature
// component draws nothing; its Animation only records what was asked to play.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        Animation anim;

        public Animation animation { get { return anim ?? (anim = new Animation()); } }
    }

    public class Animation
    {
        public float timeScale = 1f;
        /// <summary>The last animation asked to play, and how many times (-1: its default, 0: forever).</summary>
        public string lastAnimationName;
        public int lastPlayTimes;

        public void Play(string animationName = null, int playTimes = -1)
        {
            lastAnimationName = animationName;
            lastPlayTimes = playTimes;
        }
    }
}
