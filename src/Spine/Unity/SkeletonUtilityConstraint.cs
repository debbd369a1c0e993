/*
 * Base for constraints placed on a SkeletonUtilityBone object. On enable each one finds its bone
 * component and the SkeletonUtility on itself or a parent and registers with it, and on disable it
 * unregisters.
 */
using UnityEngine;

namespace Spine.Unity {
    /// <summary>
    /// RequireComponent makes Unity add a SkeletonUtilityBone alongside, and ExecuteInEditMode runs
    /// enable and disable in the editor too.
    /// </summary>
    [RequireComponent(typeof(SkeletonUtilityBone))]
    [ExecuteInEditMode]
    public abstract class SkeletonUtilityConstraint : MonoBehaviour {
        protected SkeletonUtilityBone utilBone;
        protected SkeletonUtility skeletonUtility;

        public abstract void DoUpdate ();

        protected virtual void OnEnable () {
            utilBone = GetComponent<SkeletonUtilityBone>();
            skeletonUtility = transform.GetComponentInParent<SkeletonUtility>();
            skeletonUtility.RegisterConstraint(this);
        }

        protected virtual void OnDisable () {
            skeletonUtility.UnregisterConstraint(this);
        }
    }
}
