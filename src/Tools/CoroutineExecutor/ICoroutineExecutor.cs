/*
 * Runs an IEnumerator as a coroutine through a testable component.
 */
using System.Collections;
using Uniject;

namespace Planet.Tools.CoroutineExecutor
{
    public interface ICoroutineExecutor : ITestableComponent
    {
        void StartCoroutine(IEnumerator coroutine);
    }
}
