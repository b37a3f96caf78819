/*
 * On Start, plays the WindowTweenAnim on the same GameObject if one is attached; otherwise does
 * nothing.
 */
using UnityEngine;

namespace ThirdParty.TweenAnim
{
    public class AnimationWrapper : MonoBehaviour
    {
        void Start()
        {
            var anim = GetComponent<WindowTweenAnim>();
            
            if (null != anim)
            {
                anim.Play();    
            }
        }
    }

}
