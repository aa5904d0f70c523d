// Stand-in for MoreMountains.Tools' MMAnimator: animator helpers that only touch registered parameters.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools
{
    public static class MMAnimator
    {
        public static bool HasParameterOfType(this Animator self, string name, AnimatorControllerParameterType type)
        {
            if (self == null || string.IsNullOrEmpty(name)) return false;
            foreach (AnimatorControllerParameter parameter in self.parameters)
                if (parameter.type == type && parameter.name == name) return true;
            return false;
        }

        public static void UpdateAnimatorBool(Animator animator, string parameterName, bool value, List<string> parameterList)
        {
            if (animator != null && parameterList != null && parameterList.Contains(parameterName)) animator.SetBool(parameterName, value);
        }

        public static void UpdateAnimatorFloat(Animator animator, string parameterName, float value, List<string> parameterList)
        {
            if (animator != null && parameterList != null && parameterList.Contains(parameterName)) animator.SetFloat(parameterName, value);
        }
    }
}
