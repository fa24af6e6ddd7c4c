using System.Collections;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Tools.CoroutineExecutor
{
    /// <summary>
    /// Runs coroutines for objects that are no scripts of the scene, on a script of its own
    /// object.
    /// </summary>
    public class CoroutineExecutor : TestableComponent, ICoroutineExecutor
    {
        [Specify]
        private MonoBehaviour _host;

        public CoroutineExecutor(TestableGameObject obj) : base(obj)
        {
        }

        public void StartCoroutine(IEnumerator coroutine)
        {
            _host.StartCoroutine(coroutine);
        }
    }
}
