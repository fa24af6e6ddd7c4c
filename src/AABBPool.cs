/*
 * Hands out reusable AABB instances from a growing list. GetAABB returns the next slot, and
 * CleanPool rewinds to the start so later calls overwrite the same objects. Every so many cleans,
 * the pool removes list entries beyond the highest index used since the last trim.
 */
using System;
using System.Collections.Generic;

public class AABBPool
{
    private readonly int _maxNumCleans;
    private readonly int _numEntriesToRemove;
    private readonly List<AABB> _listAABB = new List<AABB>();
    private int _nextPoolIndex;
    private int _maxPoolIndex;
    private int _numCleans;

    public AABBPool(int maxNumCleans, int numEntiresToRemove)
    {
        _maxNumCleans = maxNumCleans;
        _numEntriesToRemove = numEntiresToRemove;
    }

    /// <summary>
    /// Reuses the slot at _nextPoolIndex when the list already has one; otherwise it allocates a
    /// box and appends it.
    /// </summary>
    public AABB GetAABB(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        AABB result;

        if (_nextPoolIndex >= _listAABB.Count)
        {
            result = new AABB(minX, minY, minZ, maxX, maxY, maxZ);
            _listAABB.Add(result);
        }
        else
        {
            result = _listAABB[_nextPoolIndex];
            result.SetBounds(minX, minY, minZ, maxX, maxY, maxZ);
        }

        _nextPoolIndex++;
        return result;
    }

    public void CleanPool()
    {
        if (_nextPoolIndex > _maxPoolIndex)
        {
            _maxPoolIndex = _nextPoolIndex;
        }

        // The post-increment means that with maxNumCleans 300 the trim runs on every 301st call;
        // e.g. 2500 entries, peak 400 and 2000 to remove keep max(400, 500) = 500 entries.
        if (_numCleans++ == _maxNumCleans)
        {
            int i = Math.Max(_maxPoolIndex, _listAABB.Count - _numEntriesToRemove);

            while (_listAABB.Count > i)
            {
                _listAABB.RemoveAt(i);
            }

            this._maxPoolIndex = 0;
            this._numCleans = 0;
        }

        this._nextPoolIndex = 0;
    }

    /// <summary>
    /// Drops every object but leaves the peak index and the clean counter unchanged.
    /// </summary>
    public void ClearPool()
    {
        _nextPoolIndex = 0;
        _listAABB.Clear();
    }
}
