/*
 * Declares a releasable processor that handles one ProtoAction and returns a list of chunk
 * positions as Vector2i.
 */
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Map;
using Uniject.Interface;
using Planet.Tools.Map;
using System.Collections.Generic;
using Planet.Controller.Environment;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public interface IBaseActionProcess : IReleasable
    {
        List<Vector2i> Process(ProtoAction action);
    }
}
