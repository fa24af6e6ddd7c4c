/*
 * Declares two parameterless calls, SetJumping and DoJump.
 */
namespace Planet.Service.Singleplayer
{
    public interface IJumpEntityHelper
    {
        void SetJumping();

        void DoJump();
    }
}
