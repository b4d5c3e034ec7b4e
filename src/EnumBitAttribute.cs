/*
 * An empty PropertyAttribute that tags fields, as on InventoryEntry.powerUp; it holds no data.
 */
using UnityEngine;


public class EnumBitAttribute : PropertyAttribute {

}
