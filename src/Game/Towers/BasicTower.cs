/*
 * Concrete tower type with no behavior beyond the shared Tower base.
 */
using System;
using TALRANIA.Game.Enemies;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TALRANIA.Game.Towers
{
    public class BasicTower : Tower
    {
    }
}
