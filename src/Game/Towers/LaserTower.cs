/*
 * Concrete tower type with no behavior beyond the shared Tower base.
 */
namespace TALRANIA.Game.Towers
{
    public class LaserTower : Tower
    {
    }
}
