/*
 * Five item statuses; an unset status reads as IN_INVENTORY, value zero.
 */
namespace ZendaRa
{
    public enum InventoryItemStatus
    {
        IN_INVENTORY,
        OUT_INVENTORY,
        IN_TARGET_GROUP,
        OUT_TARGET_GROUP,
        DISABLE
    }
}
