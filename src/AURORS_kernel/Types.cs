namespace AURORS_kernel
{
    /// <summary>
    /// Where a unit stands on the field; empty is no zone.
    /// </summary>
    public enum ENTITY_ON_FIELD_LOCATION_TYPE
    {
        empty,
        camp,
        portal
    }

    /// <summary>
    /// A player's phase of the turn; only in main may cards be played.
    /// </summary>
    public enum GAME_PHASE_TYPE
    {
        empty,
        main,
        waiting
    }

    public delegate void FUNC_VOID_STRING(string value);
    public delegate void FUNC_VOID_BOOLEAN(bool value);
}
