/// <summary>
/// What a fight statistic counts: damage dealt, damage taken or time.
/// </summary>
public enum statisType
{
    damage,
    take_damage,
    time,
}
