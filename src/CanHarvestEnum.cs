/// <summary>
/// Default is value zero, the value any unassigned field of this type holds.
/// </summary>
public enum CanHarvestEnum
{
  Default,
  /**
    Used by crops like chili that can have hot abilities 
    (set when the spicy hot effect is applied to them, cant do 
    anything with the harvest effect but hot)
  */
  CantHarvest,
  /**
    Use on things that require water to grow.
    Set by the harvest effect on the cactus.
    Needs to be reverted when someone waters the crop
  */
  WaterShroom
}
