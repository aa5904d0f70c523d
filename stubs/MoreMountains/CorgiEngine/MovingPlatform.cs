// Stand-in for the Corgi Engine's MovingPlatform (plain: moves along its path points, back and forth).
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class MovingPlatform : MonoBehaviour
    {
        /// Path points, relative to the platform's start position.
        public List<Vector3> PathElements = new List<Vector3>();
        public float MovementSpeed = 1f;
        /// When set, the platform goes to the end of its path and back once, then stops.
        public bool OnlyOneCycle;
        /// While set the platform stays still; a lever clears it.
        public bool ActivatedByLever;

        protected Vector3 _origin;
        protected bool _started;
        protected int _target = 1;
        protected int _step = 1;
        protected bool _cycleDone;

        protected virtual void Update()
        {
            if (!_started)
            {
                _origin = transform.position;
                _started = true;
            }
            if (ActivatedByLever || _cycleDone || PathElements.Count < 2)
                return;

            Vector3 goal = _origin + PathElements[_target];
            transform.position = Vector3.MoveTowards(transform.position, goal, MovementSpeed * Time.deltaTime);
            if (transform.position != goal)
                return;

            if (_target + _step < 0 || _target + _step >= PathElements.Count)
                _step = -_step;
            _target += _step;
            if (OnlyOneCycle && _target == 1 && _step == 1)
                _cycleDone = true;
        }

        /// Starts one more cycle from the first path point.
        public virtual void ResetOneCycle()
        {
            if (_started)
                transform.position = _origin + PathElements[0];
            _target = 1;
            _step = 1;
            _cycleDone = false;
        }
    }
}
