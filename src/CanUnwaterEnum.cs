/// <summary>
/// Default is value zero, so an unassigned field reads as Default.
/// </summary>
public enum CanUnwaterEnum
{
  /**
    Can unwater mature crop.
  */
  Default,

  /**
    Cannot unwater mature plant. 
  */
  CantWater,
};
