/// <summary>
/// Names two growth modes for a crop: Default and Waterless.
/// </summary>
public enum CanGrowEnum
{
  Default,
  Waterless
}
