namespace Norrano.ULightingEffects.Devices.Kingston.MemoryModule
{
    /// <summary>
    /// These byte values are written as data, not used as register indexes, to mark the start and
    /// end of a command sequence.
    /// </summary>
    internal enum kingstoneCommandRegisterData : byte
    {
        KCRD_DONE = 68,
        KCRD_START = 83,
    }
}
