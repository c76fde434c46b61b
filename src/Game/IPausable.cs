/*
 * Lets game objects such as enemies be paused and resumed together.
 */
namespace TALRANIA.Game
{
    public interface IPausable
    {
        void Pause();
        void Unpause();
    }
}
