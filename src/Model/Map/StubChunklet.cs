/*
 * A Chunklet at Vector3i.Zero whose IsSolid and IsStub overrides always return true.
 */
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Model.Map
{
  public class StubChunklet : Chunklet
  {
    public StubChunklet()
      : base(Vector3i.Zero)
    {
    }

    public override bool IsSolid
    {
      get
      {
        return true;
      }
    }

    public override bool IsStub
    {
      get
      {
        return true;
      }
    }
  }
}
