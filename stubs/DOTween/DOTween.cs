// Stand-in for DOTween (DG.Tweening), which no registry serves: the two shortcuts the scripts call.
// A tween moves its value linearly over game time, frame by frame, driven by one kept "[DOTween]"
// object as the real library does; a tween whose object is destroyed stops.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Transform target;
        internal bool scale;
        internal Vector3 from, to;
        internal float duration, elapsed;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTweenComponent.Add(new Tweener { target = target, scale = true, from = target.localScale, to = endValue, duration = duration });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTweenComponent.Add(new Tweener { target = target, from = target.localPosition, to = endValue, duration = duration });
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Tweener tween)
        {
            if (instance == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tweener t in tweens.ToList())
            {
                t.elapsed += Time.deltaTime;
                float k = t.duration <= 0 ? 1 : Mathf.Clamp(t.elapsed / t.duration, 0, 1);
                if (t.target != null)
                {
                    // The value moves linearly here, while DOTween's default ease is OutQuad, so
                    // part-way values differ from the real library's; only the start and end
                    // values match.
                    Vector3 value = t.from + (t.to - t.from) * k;
                    if (t.scale)
                    {
                        t.target.localScale = value;
                    }
                    else
                    {
                        t.target.localPosition = value;
                    }
                }
                if (t.target == null || k >= 1)
                {
                    tweens.Remove(t);
                }
            }
        }
    }
}
