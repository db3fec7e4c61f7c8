/*
 * Bit flags per mode; SecureItems.IsModeLocked maps HardMode onto them by name.
 */
using System;

namespace Assets.Game.Enums
{
    [Flags]
    public enum DifficultyFlags
    {
        Easy = 1,
        Medium = 2,
        Hard = 4,
        NightMare = 8
    }
}
