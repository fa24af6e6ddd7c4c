/*
 * Latches a jump request; DoJump applies it to the entity and clears it, so one SetJumping gives
 * one IsJumping true.
 */
namespace Planet.Service.Singleplayer
{
    using Planet.Model.Singleplayer.Entity;

    public class JumpEntityHelper : IJumpEntityHelper
    {
        private readonly ISingleplayerEntity _entity;
        private bool _isJumping;

        public JumpEntityHelper(ISingleplayerEntity entity)
        {
            _entity = entity;
        }

        public void SetJumping()
        {
            _isJumping = true;
        }

        public void DoJump()
        {
            _entity.IsJumping = _isJumping;
            _isJumping = false;
        }
    }
}
