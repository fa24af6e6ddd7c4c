namespace Planet.Service.Path
{
    /// <summary>
    /// The open set of a path search: a binary heap that always dequeues the point with the lowest
    /// DistanceToTarget. Each queued point keeps its heap slot in Index.
    /// </summary>
    class Path : IPath
    {
        private PathPoint[] _points = new PathPoint[128];

        public int Count { get; set; }

        public bool IsPathEmpty
        {
            get { return Count == 0; }
        }

        /// <summary>
        /// A point already queued is rejected with an exception, since it would hold two slots.
        /// </summary>
        public PathPoint AddPoint(PathPoint pathPoint)
        {
            if (pathPoint.Index >= 0)
            {
                throw new System.InvalidOperationException("Point already in the path: " + pathPoint);
            }

            if (Count == _points.Length)
            {
                System.Array.Resize(ref _points, Count * 2);
            }

            _points[Count] = pathPoint;
            pathPoint.Index = Count;
            SortBack(Count++);
            return pathPoint;
        }

        public void ClearPath()
        {
            for (int i = 0; i < Count; i++)
            {
                _points[i].Index = -1;
                _points[i] = null;
            }

            Count = 0;
        }

        public PathPoint Dequeue()
        {
            PathPoint first = _points[0];
            Count--;
            _points[0] = _points[Count];
            _points[Count] = null;
            if (Count > 0)
            {
                _points[0].Index = 0;
                SortForward(0);
            }

            first.Index = -1;
            return first;
        }

        public void ChangeDistance(PathPoint pathPoint, float distance)
        {
            float old = pathPoint.DistanceToTarget;
            pathPoint.DistanceToTarget = distance;
            if (distance < old)
            {
                SortBack(pathPoint.Index);
            }
            else
            {
                SortForward(pathPoint.Index);
            }
        }

        /// <summary>
        /// Moves the point at the slot up while it is closer than its parent.
        /// </summary>
        private void SortBack(int index)
        {
            PathPoint point = _points[index];
            while (index > 0)
            {
                int parent = (index - 1) >> 1;
                PathPoint parentPoint = _points[parent];
                if (point.DistanceToTarget >= parentPoint.DistanceToTarget)
                {
                    break;
                }

                _points[index] = parentPoint;
                parentPoint.Index = index;
                index = parent;
            }

            _points[index] = point;
            point.Index = index;
        }

        /// <summary>
        /// Moves the point at the slot down while a child is closer.
        /// </summary>
        private void SortForward(int index)
        {
            PathPoint point = _points[index];
            while (true)
            {
                int child = (index << 1) + 1;
                if (child >= Count)
                {
                    break;
                }

                if (child + 1 < Count && _points[child + 1].DistanceToTarget < _points[child].DistanceToTarget)
                {
                    child++;
                }

                if (_points[child].DistanceToTarget >= point.DistanceToTarget)
                {
                    break;
                }

                _points[index] = _points[child];
                _points[index].Index = index;
                index = child;
            }

            _points[index] = point;
            point.Index = index;
        }
    }
}
