/// <summary>
/// Names two planting modes for a crop: Default and Cactus.
/// </summary>
public enum CanPlantEnum
{
  Default,
  Cactus
}
