/*
 * Axis-aligned 3D box stored as six float bounds, with helpers for collision and picking. Copy,
 * AddCoord, Expand, Contract and GetOffsetBoundingBox return a box drawn from the shared static
 * AABBPool. Offset, SetBounds and TranslateEntityBB change the box in place and return it for
 * chaining. CalculateXOffset, CalculateYOffset and CalculateZOffset cut a movement distance along
 * one axis so that a moving box stops at this box's face. A pooled box keeps its bounds only until
 * the pool's index is reset and the same slot is handed out again.
 */
using Planet.Tools.Map;
using UnityEngine;

public class AABB
{
    /// <summary>
    /// Passed to the pool as the number of entries removed per trim, not as a limit on how many
    /// boxes the pool holds.
    /// </summary>
    private const int MaxPoolSize = 2000;

    /// <summary>
    /// Passed to the pool as the number of CleanPool calls between trims.
    /// </summary>
    private const int MaxCleanCount = 300;

    /// <summary>
    /// Arguments are cleans-before-trim and entries to trim.
    /// </summary>
    public static readonly AABBPool AABBPool = new AABBPool(MaxCleanCount, MaxPoolSize);

    /// <summary>
    /// Bounds are stored as given and are not reordered, so a min larger than its max is kept as
    /// is.
    /// </summary>
    public AABB(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        MinX = minX;
        MinY = minY;
        MinZ = minZ;
        MaxX = maxX;
        MaxY = maxY;
        MaxZ = maxZ;
    }

    public float MinX { get; set; }

    public float MinY { get; set; }

    public float MinZ { get; set; }

    public float MaxX { get; set; }

    public float MaxY { get; set; }

    public float MaxZ { get; set; }

    /// <summary>
    /// Allocates with new rather than from the pool, so later pool use does not overwrite it;
    /// extents are half sizes, e.g. center (4,0,4) with extents (1,2,1) gives 3..5, -2..2, 3..5.
    /// </summary>
    public static AABB NewBoundingBox(Vector3i center, Vector3i extents)
    {
        return new AABB(center.X - extents.X, center.Y - extents.Y,center.Z - extents.Z, center.X + extents.X, center.Y + extents.Y, center.Z + extents.Z);
    }

    /// <summary>
    /// Returns a pooled box, so the copy holds these bounds only until the pool hands that slot out
    /// again.
    /// </summary>
    public AABB Copy()
    {
        return AABBPool.GetAABB(MinX, MinY, MinZ, MaxX, MaxY, MaxZ);
    }

    public AABB SetBounds(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        MinX = minX;
        MinY = minY;
        MinZ = minZ;
        MaxX = maxX;
        MaxY = maxY;
        MaxZ = maxZ;

        return this;
    }

    public void SetBounds(AABB boundingBox)
    {
        MinX = boundingBox.MinX;
        MinY = boundingBox.MinY;
        MinZ = boundingBox.MinZ;
        MaxX = boundingBox.MaxX;
        MaxY = boundingBox.MaxY;
        MaxZ = boundingBox.MaxZ;
    }

    /// <summary>
    /// Keeps width, depth and height, but places the horizontal center at (x, z) and the bottom
    /// face at y; e.g. a box 0..1 wide and 0..2 tall moved to (5, 10, 5) becomes 4.5..5.5 on X,
    /// 10..12 on Y and 4.5..5.5 on Z.
    /// </summary>
    public AABB TranslateEntityBB(float x, float y, float z)
    {
        var halfX = (MaxX - MinX) * 0.5f;
        var height = MaxY - MinY;
        var halfZ = (MaxZ - MinZ) * 0.5f;

        MinX = x - halfX;
        MaxX = x + halfX;
        MinY = y;
        MaxY = y + height;
        MinZ = z - halfZ;
        MaxZ = z + halfZ;

        return this;
    }

    public AABB TranslateEntityBB(Vector3 translatePos)
    {
        return TranslateEntityBB(translatePos.x, translatePos.y, translatePos.z);
    }

    public Vector3 Center
    {
        get { return new Vector3((MaxX + MinX) * 0.5f, (MaxY + MinY) * 0.5f, (MaxZ + MinZ) * 0.5f); }
    }

    /// <summary>
    /// Grows the box only in the direction of each component's sign, so the box covers its whole
    /// path over a move; e.g. X bounds 0..1 become -3..1 with x = -3, 0..4 with x = 3, and stay as
    /// they are with zero; this box is unchanged and the result is pooled.
    /// </summary>
    public AABB AddCoord(float x, float y, float z)
    {
        var result_x1 = MinX;
        var result_y1 = MinY;
        var result_z1 = MinZ;
        var result_x2 = MaxX;
        var result_y2 = MaxY;
        var result_z2 = MaxZ;

        if (x < 0.0f)
        {
            result_x1 += x;
        }

        if (x > 0.0f)
        {
            result_x2 += x;
        }

        if (y < 0.0f)
        {
            result_y1 += y;
        }

        if (y > 0.0f)
        {
            result_y2 += y;
        }

        if (z < 0.0f)
        {
            result_z1 += z;
        }

        if (z > 0.0f)
        {
            result_z2 += z;
        }

        return AABBPool.GetAABB(result_x1, result_y1, result_z1, result_x2, result_y2, result_z2);
    }

    /// <summary>
    /// Moves every face outward by the amount for its axis, so each size grows by twice that value
    /// and negative values shrink it; the result is pooled.
    /// </summary>
    public AABB Expand(float x, float y, float z)
    {
        var result_x1 = MinX - x;
        var result_y1 = MinY - y;
        var result_z1 = MinZ - z;
        var result_x2 = MaxX + x;
        var result_y2 = MaxY + y;
        var result_z2 = MaxZ + z;

        return AABBPool.GetAABB(result_x1, result_y1, result_z1, result_x2, result_y2, result_z2);
    }

    /// <summary>
    /// Strict comparisons, so boxes that only share a face do not count as intersecting.
    /// </summary>
    public bool IntersectWith(AABB aabb)
    {
        return aabb.MaxX > this.MinX && aabb.MinX < this.MaxX
            && aabb.MaxY > this.MinY && aabb.MinY < this.MaxY
            && aabb.MaxZ > this.MinZ && aabb.MinZ < this.MaxZ;
    }

    /// <summary>
    /// Example: sizes 1, 2 and 3 give 2.
    /// </summary>
    public float GetAverageEdgeLength()
    {
        var xEdgeLength = MaxX - MinX;
        var yEdgeLength = MaxY - MinY;
        var zEdgeLength = MaxZ - MinZ;

        return (xEdgeLength + yEdgeLength + zEdgeLength) / 3.0f;
    }

    /// <summary>
    /// Mutates this box, whereas GetOffsetBoundingBox returns a shifted pooled copy.
    /// </summary>
    public AABB Offset(float x, float y, float z)
    {
        MinX += x;
        MinY += y;
        MinZ += z;
        MaxX += x;
        MaxY += y;
        MaxZ += z;

        return this;
    }

    public AABB Offset(Vector3 offset)
    {
        MinX += offset.x;
        MinY += offset.y;
        MinZ += offset.z;
        MaxX += offset.x;
        MaxY += offset.y;
        MaxZ += offset.z;

        return this;
    }

    /// <summary>
    /// Moves each face inward, the reverse of Expand; e.g. X bounds 0..4 with x = 1 give 1..3.
    /// </summary>
    public AABB Contract(float x, float y, float z)
    {
        var result_x1 = MinX + x;
        var result_y1 = MinY + y;
        var result_z1 = MinZ + z;
        var result_x2 = MaxX - x;
        var result_y2 = MaxY - y;
        var result_z2 = MaxZ - z;

        return AABBPool.GetAABB(result_x1, result_y1, result_z1, result_x2, result_y2, result_z2);
    }

    /// <summary>
    /// Strict comparisons, so a point exactly on a face counts as outside.
    /// </summary>
    public bool IsVec3Inside(Vector3 vec)
    {
        return vec.x > MinX && vec.x < MaxX && vec.y > this.MinY && vec.y < MaxY && vec.z > MinZ && vec.z < MaxZ;
    }

    public AABB GetOffsetBoundingBox(float x, float y, float z)
    {
        return AABBPool.GetAABB(MinX + x, MinY + y, MinZ + z, MaxX + x, MaxY + y, MaxZ + z);
    }

    /// <summary>
    /// Tolerance for treating the mover as already touching a face, and for turning tiny remaining
    /// gaps into exactly zero.
    /// </summary>
    private const float Epsilon = 0.0001f;

	/// <summary>
	/// Cuts a proposed X movement of boundingBox against this box and returns the allowed distance.
	/// It acts only when the boxes overlap strictly on Y and Z; otherwise the offset comes back
	/// unchanged.
	/// </summary>
	public float CalculateXOffset(AABB boundingBox, float offset)
	{
		if (boundingBox.MaxY > MinY && boundingBox.MinY < MaxY && boundingBox.MaxZ > MinZ && boundingBox.MinZ < MaxZ)
		{
			// Case for moving in +X with the mover wholly on the low side, or touching per
			// MathU.Approximately with Epsilon: the gap d1 caps the move, e.g. this MinX 5, mover
			// MaxX 3 and offset 4 give d1 2, so the result is 2.
			if (offset > 0.0f && (boundingBox.MaxX < MinX || MathU.Approximately(boundingBox.MaxX - MinX, 0.0f, Epsilon)))
			{
				float d1 = MinX - boundingBox.MaxX;

				if (d1 < offset)
				{
                    // A gap under Epsilon gives exactly 0, so a touching mover gets no movement
                    // into the box.
                    offset = MathU.Abs(d1) < Epsilon ? 0.0f : d1;
				}
			}

            // Mirror case for -X: d0 is the negative gap, and the larger of d0 and offset wins;
            // e.g. this MaxX 2, mover MinX 3 and offset -4 give d0 -1, so the result is -1.
            if (offset < 0.0f && (boundingBox.MinX > this.MaxX || MathU.Approximately(boundingBox.MinX - this.MaxX, 0.0f, Epsilon)))
			{
				float d0 = MaxX - boundingBox.MinX;

				if (d0 > offset)
				{
                    offset = MathU.Abs(d0) < Epsilon ? 0.0f : d0;
				}
			}
		}

		return offset;
	}

	/// <summary>
	/// Same clipping as CalculateXOffset along Y, requiring overlap on X and Z.
	/// </summary>
	public float CalculateYOffset(AABB boundingBox, float offset)
	{
		if (boundingBox.MaxX > MinX && boundingBox.MinX < MaxX && boundingBox.MaxZ > MinZ && boundingBox.MinZ < MaxZ)
		{
            if (offset > 0.0f && (boundingBox.MaxY < MinY || MathU.Approximately(boundingBox.MaxY - MinY, 0.0f, Epsilon)))
			{
				float d1 = MinY - boundingBox.MaxY;

				if (d1 < offset)
				{
                    offset = MathU.Abs(d1) < Epsilon ? 0.0f : d1;
				}
			}

            if (offset < 0.0f && (boundingBox.MinY > this.MaxY || MathU.Approximately(boundingBox.MinY - this.MaxY, 0.0f, Epsilon)))
			{
				float d0 = MaxY - boundingBox.MinY;

				if (d0 > offset)
				{
                    offset = MathU.Abs(d0) < Epsilon ? 0.0f : d0;
				}
			}
		}

		return offset;
	}

	/// <summary>
	/// Same clipping along Z, requiring overlap on X and Y.
	/// </summary>
	public float CalculateZOffset(AABB boundingBox, float offset)
	{
		if (boundingBox.MaxX > MinX && boundingBox.MinX < MaxX && boundingBox.MaxY > MinY && boundingBox.MinY < MaxY)
		{
            if (offset > 0.0f && (boundingBox.MaxZ < MinZ || MathU.Approximately(boundingBox.MaxZ - MinZ, 0.0f, Epsilon)))
			{
				float d1 = MinZ - boundingBox.MaxZ;

				if (d1 < offset)
				{
                    offset = MathU.Abs(d1) < Epsilon ? 0.0f : d1;
				}
			}

            if (offset < 0.0f && (boundingBox.MinZ > MaxZ || MathU.Approximately(boundingBox.MinZ - MaxZ, 0.0f, Epsilon)))
			{
				float d0 = MaxZ - boundingBox.MinZ;

				if (d0 > offset)
				{
                    offset = MathU.Abs(d0) < Epsilon ? 0.0f : d0;
				}
			}
		}

		return offset;
	}

    /// <summary>
    /// Slab test: for each axis it finds the ray parameter where the ray enters (io_) and leaves
    /// (is_) that axis's pair of planes, swapping the pair when the direction component is not
    /// positive; it reports a hit only when the X, Y and Z intervals share a common range.
    /// </summary>
    public bool IntersectWithRay(Ray ray)
    {
        AABB bb = this;

        float _x1 = bb.MinX;
        float _y1 = bb.MinY;
        float _z1 = bb.MinZ;

        float _x2 = bb.MaxX;
        float _y2 = bb.MaxY;
        float _z2 = bb.MaxZ;

        float io_x = 0f, io_y = 0f, io_z = 0f;
        float is_x = 0f, is_y = 0f, is_z = 0f;

        if (ray.direction.x > 0)
        {
            io_x = (_x1 - ray.origin.x) / ray.direction.x;
            is_x = (_x2 - ray.origin.x) / ray.direction.x;
        }
        else
        {
            is_x = (_x1 - ray.origin.x) / ray.direction.x;
            io_x = (_x2 - ray.origin.x) / ray.direction.x;
        }

        if (ray.direction.y > 0)
        {
            io_y = (_y1 - ray.origin.y) / ray.direction.y;
            is_y = (_y2 - ray.origin.y) / ray.direction.y;
        }
        else
        {
            is_y = (_y1 - ray.origin.y) / ray.direction.y;
            io_y = (_y2 - ray.origin.y) / ray.direction.y;
        }

        // X and Y intervals are disjoint; otherwise they are narrowed to their overlap in
        // io_x/is_x before Z is compared against it.
        if (io_x > is_y || io_y > is_x)
        {
            return false;
        }
        else
        {
            if (io_y > io_x)
            {
                io_x = io_y;
            }
            if (is_y < is_x)
            {
                is_x = is_y;
            }

            if (ray.direction.z > 0)
            {
                io_z = (_z1 - ray.origin.z) / ray.direction.z;
                is_z = (_z2 - ray.origin.z) / ray.direction.z;
            }
            else
            {
                is_z = (_z1 - ray.origin.z) / ray.direction.z;
                io_z = (_z2 - ray.origin.z) / ray.direction.z;
            }

            if (io_x > is_z || io_z > is_x)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    public Vector3 Size
    {
        get { return new Vector3(MaxX - MinX, MaxY - MinY, MaxZ - MinZ); }
    }

    /// <summary>
    /// These return false for a null point and use inclusive bounds, unlike IsVec3Inside.
    /// </summary>
    private bool IsVecInYZ(Vector3? vec)
    {
        return vec != null && vec.Value.y >= MinY && vec.Value.y <= MaxY && vec.Value.z >= MinZ && vec.Value.z <= MaxZ;
    }

    private bool IsVecInXZ(Vector3? vec)
    {
        return vec != null && vec.Value.x >= MinX && vec.Value.x <= MaxX && vec.Value.z >= MinZ && vec.Value.z <= MaxZ;
    }

    private bool IsVecInXY(Vector3? vec)
    {
        return vec != null && vec.Value.x >= MinX && vec.Value.x <= MaxX && vec.Value.y >= MinY && vec.Value.y <= MaxY;
    }

    public override string ToString()
    {
        return "box[" + MinX + ", " + MinY + ", " + MinZ + " -> " + MaxX + ", " + MaxY + ", " + MaxZ + "]";
    }
}
