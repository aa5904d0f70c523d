/*
 * Hides this object's renderer when the scene starts, while the object itself stays active.
 */
using UnityEngine;

using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

namespace commanastationwww.multistorydungeons
{
    public class DisableMesh : MonoBehaviour
    {

        void Start()
        {
            GetComponent<Renderer>().enabled = false;
        }

    }
}
