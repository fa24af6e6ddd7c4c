/*
 * Cube cursor shown with a break flag and a break time; the @ in @break lets the C# keyword serve
 * as a parameter name.
 */
using Uniject.Interface;
using Uniject;
using UnityEngine;

namespace Planet.View.Game
{
    public interface ICubeCursor : ITestableComponent, IReleasable
    {
        void Hide();
        void Show(bool @break, float breakTime);
    }
}
