/*
 * A Chunk that always reports IsStub and starts at Vector2i.Zero; SetPosition lets one instance be
 * placed at any chunk position.
 */
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map
{
  public class StubChunk : Chunk
  {
    public StubChunk()
      : base(Vector2i.Zero)
    {
    }

    public override bool IsStub
    {
      get
      {
        return true;
      }
    }

    public void SetPosition(Vector2i position)
    {
      this.Position = position;
    }
  }
}
