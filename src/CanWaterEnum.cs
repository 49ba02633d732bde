/// <summary>
/// Default is value zero, so an unassigned field reads as Default.
/// </summary>
public enum CanWaterEnum
{
  /**
    Can water mature crop.
  */
  Default,

  /**
    Cannot water a mature crop.
  */
  CantWater,
};
