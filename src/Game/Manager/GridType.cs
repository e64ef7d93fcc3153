/*
 * Defines six integer constants, 0 to 5, each naming one grid type code.
 */
using System;

namespace Assets.Scripts.Game.Manager
{
    public class GridType
    {
        public const int Start = 0;
        public const int Item = 1;
        public const int Random = 2;
        public const int Shop = 3;
        public const int Move = 4;
        public const int Double = 5;
    }
}
