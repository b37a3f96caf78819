/// <summary>
/// The equip slots of the career character, in slot order (SuitConst.KEY_EQUIP_LOCATION_*): head,
/// body and legs are worn, the three decorate slots hold trophies shown as badges. SuitTypeCount
/// is the number of slots.
/// </summary>
public enum SuitType
{
	SuitTypeHead,
	SuitTypeBody,
	SuitTypeLeg,
	SuitTypeDecorateA,
	SuitTypeDecorateB,
	SuitTypeDecorateC,
	SuitTypeCount
}
