namespace pcar2.Nodes
{
    /// <summary>
    /// The game's shared-memory enumerations (format version 9); the values are read from the
    /// game's memory.
    /// </summary>
    public enum GameState
    {
        GAME_EXITED = 0,
        GAME_FRONT_END,
        GAME_INGAME_PLAYING,
        GAME_INGAME_PAUSED,
        GAME_INGAME_INMENU_TIME_TICKING,
        GAME_INGAME_RESTARTING,
        GAME_INGAME_REPLAY,
        GAME_FRONT_END_REPLAY,
        GAME_MAX
    }

    public enum SessionState
    {
        SESSION_INVALID = 0,
        SESSION_PRACTICE,
        SESSION_TEST,
        SESSION_QUALIFY,
        SESSION_FORMATION_LAP,
        SESSION_RACE,
        SESSION_TIME_ATTACK,
        SESSION_MAX
    }

    public enum RaceState
    {
        RACESTATE_INVALID = 0,
        RACESTATE_NOT_STARTED,
        RACESTATE_RACING,
        RACESTATE_FINISHED,
        RACESTATE_DISQUALIFIED,
        RACESTATE_RETIRED,
        RACESTATE_DNF,
        RACESTATE_MAX
    }

    public enum FlagColours
    {
        FLAG_COLOUR_NONE = 0,
        FLAG_COLOUR_GREEN,
        FLAG_COLOUR_BLUE,
        FLAG_COLOUR_WHITE_SLOW_CAR,
        FLAG_COLOUR_WHITE_FINAL_LAP,
        FLAG_COLOUR_RED,
        FLAG_COLOUR_YELLOW,
        FLAG_COLOUR_DOUBLE_YELLOW,
        FLAG_COLOUR_BLACK_AND_WHITE,
        FLAG_COLOUR_BLACK_ORANGE_CIRCLE,
        FLAG_COLOUR_BLACK,
        FLAG_COLOUR_CHEQUERED,
        FLAG_COLOUR_MAX
    }

    public enum FlagReason
    {
        FLAG_REASON_NONE = 0,
        FLAG_REASON_SOLO_CRASH,
        FLAG_REASON_VEHICLE_CRASH,
        FLAG_REASON_VEHICLE_OBSTRUCTION,
        FLAG_REASON_MAX
    }

    public enum PitMode
    {
        PIT_MODE_NONE = 0,
        PIT_MODE_DRIVING_INTO_PITS,
        PIT_MODE_IN_PIT,
        PIT_MODE_DRIVING_OUT_OF_PITS,
        PIT_MODE_IN_GARAGE,
        PIT_MODE_DRIVING_OUT_OF_GARAGE,
        PIT_MODE_MAX
    }

    public enum PitStopSchedule
    {
        PIT_SCHEDULE_NONE = 0,
        PIT_SCHEDULE_PLAYER_REQUESTED,
        PIT_SCHEDULE_ENGINEER_REQUESTED,
        PIT_SCHEDULE_DAMAGE_REQUESTED,
        PIT_SCHEDULE_MANDATORY,
        PIT_SCHEDULE_DRIVE_THROUGH,
        PIT_SCHEDULE_STOP_GO,
        PIT_SCHEDULE_PITSPOT_OCCUPIED,
        PIT_SCHEDULE_MAX
    }
}
