/// <summary>
/// Where a monster of the lab sits. NONE means it is in no slot.
/// </summary>
public enum BelongTo
{
    NONE,
    BAG,
    COMBAT_TEAM,
    COMPOUND_BOX,
}
