/*
 * Tower kinds, also used as enemy types and scrap indices 0–3.
 */
namespace TALRANIA.Game
{
    public enum TowerType
    {
        Basic,
        Laser,
        Bomb,
        Oil
    }
}
