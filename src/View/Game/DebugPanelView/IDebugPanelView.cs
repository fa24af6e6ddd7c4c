/*
 * Debug panel that can be anchored to a Transform and given a task count plus five further integer
 * counters.
 */
using Uniject;
using UnityEngine;

namespace Planet.View.Game.DebugPanelView
{
    public interface IDebugPanelView : IView
    {
        void SetAnchor(Transform transform);

        void Update(int tasksCount, int main, int mainMove, int highest, int high, int normal);
    }
}
