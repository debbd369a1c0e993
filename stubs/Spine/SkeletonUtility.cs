// Stand-in for the Spine runtime's SkeletonUtility pieces (Spine.Unity) that
// SkeletonUtilityConstraint calls: constraints register with the utility, which updates each of them
// every frame. No skeleton is animated.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtility : MonoBehaviour
    {
        readonly List<MonoBehaviour> constraints = new List<MonoBehaviour>();

        public void RegisterConstraint(MonoBehaviour constraint)
        {
            constraints.Add(constraint);
        }

        public void UnregisterConstraint(MonoBehaviour constraint)
        {
            constraints.Remove(constraint);
        }

        void Update()
        {
            foreach (MonoBehaviour constraint in constraints.ToList())
            {
                Host.Call(constraint, "DoUpdate");
            }
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour
    {
    }
}
