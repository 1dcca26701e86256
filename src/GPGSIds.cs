/// <summary>
/// Google Play Games ids of the achievements and leaderboard; placeholders until the game's own.
/// </summary>
public static class GPGSIds {
    public const string achievement_beginner = "ACHIEVEMENT_BEGINNER_ID";
    public const string achievement_teacher = "ACHIEVEMENT_TEACHER_ID";
    public const string achievement_professor = "ACHIEVEMENT_PROFESSOR_ID";
    public const string achievement_the_teacher = "ACHIEVEMENT_THE_TEACHER_ID";
    public const string achievement_master = "ACHIEVEMENT_MASTER_ID";
    public const string achievement_across_the_realms = "ACHIEVEMENT_ACROSS_THE_REALMS_ID";
    public const string achievement_independence = "ACHIEVEMENT_INDEPENDENCE_ID";
    public const string achievement_autodidactic = "ACHIEVEMENT_AUTODIDACTIC_ID";
    public const string achievement_autonomous = "ACHIEVEMENT_AUTONOMOUS_ID";
    public const string leaderboard_most_completed_levels = "LEADERBOARD_MOST_COMPLETED_LEVELS_ID";
}
